using UnityEngine;

/// <summary>
/// 界面信息：PanelManager 打开的界面
/// </summary>
public class Info
{
    /// <summary>
    /// 界面的根物体
    /// </summary>
    public GameObject container;
}
