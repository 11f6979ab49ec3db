/*
 * Starts the hotfix side. On Awake it adds every manager component to its own object and stores
 * each one in a static IO field. Only then does it open the login panel, because panels such as
 * CommodityPanel reach managers through IO.
 */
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
            IO.panelManager = gameObject.AddComponent<PanelManager>();
            IO.gamedataManager = gameObject.AddComponent<GameDataManager>();
            IO.audioManager = gameObject.AddComponent<AudioManager>();
            IO.commandManager = gameObject.AddComponent<CommandManager>();
            IO.loadsceneManager = gameObject.AddComponent<LoadSceneManager>();
            IO.timerManager = gameObject.AddComponent<TimerManager>();
            IO.storeManager = gameObject.AddComponent<StoreManager>();
            IO.playercharacterManager = gameObject.AddComponent<PlayerCharacterManager>();
            IO.shelfcontainerManager = gameObject.AddComponent<ShelfContainerManager>();
            IO.tradetableManager = gameObject.AddComponent<TradeTableManager>();
            IO.rubbishManager = gameObject.AddComponent<RubbishManager>();
            IO.astarManager = gameObject.AddComponent<AStarManager>();
            IO.buildingManager = gameObject.AddComponent<BuildingManager>();
            IO.processingManager = gameObject.AddComponent<ProcessingManager>();
            // Opened last, after all IO fields are filled, so the login panel's setup can use any
            // manager.
            IO.panelManager.OpenPanel(PanelType.LoginPanel);
        }
    }
}
