/*
 * Holds one static reference for each hotfix manager. All of them are null until GManager.Awake
 * has run, so code that reads them earlier gets null.
 */
namespace Hotfix
{
    /// <summary>
    /// 热更工程的管理器入口，由 GManager 填好；主工程的管理器经由基类也可在这里取到
    /// </summary>
    public class IO : Model.IO
    {
        /// <summary>
        /// Set first in GManager.Awake; LoadSceneManager and the panels call through it.
        /// </summary>
        public static PanelManager panelManager;

        public static GameDataManager gamedataManager;

        public static StoreManager storeManager;

        public static PlayerCharacterManager playercharacterManager;

        public static ShelfContainerManager shelfcontainerManager;

        public static TradeTableManager tradetableManager;

        public static RubbishManager rubbishManager;

        /// <summary>
        /// Shared by all path searches, so its InitManager resets the grid for every caller.
        /// </summary>
        public static AStarManager astarManager;

        public static BuildingManager buildingManager;

        public static ProcessingManager processingManager;

        public static AudioManager audioManager;

        public static CommandManager commandManager;

        public static LoadSceneManager loadsceneManager;

        public static TimerManager timerManager;
    }
}
