using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 热更工程的总管理器：创建各个管理器并打开登录界面
    /// </summary>
    public class GManager : MonoBehaviour
    {
        private void Awake()
        {
            IO.panelManager = new PanelManager();
            IO.gamedataManager = new GameDataManager();
            IO.panelManager.OpenPanel(PanelType.LoginPanel);
        }
    }
}
