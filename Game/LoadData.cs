using System;
using System.Collections.Generic;

/// <summary>交给加载界面的切换场景请求</summary>
public static class LoadData
{
    /// <summary>要加载的场景序号</summary>
    public static int loadid;
    /// <summary>加载完要打开的界面</summary>
    public static List<PanelType> open = new List<PanelType>();
    /// <summary>加载前要关闭的界面</summary>
    public static List<PanelType> clear = new List<PanelType>();
    /// <summary>有待处理的加载请求</summary>
    public static bool bloadpanel;
    /// <summary>加载完要执行的动作</summary>
    public static Action action;
}
