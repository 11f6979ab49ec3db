using UnityEngine;

namespace Model
{
    /// <summary>
    /// 第一个场景的启动脚本：准备主工程的管理器，再启动热更工程
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        private void Awake()
        {
            IO.gui = new GameObject("GUI");
            DontDestroyOnLoad(IO.gui);
            IO.audioSource = gameObject.AddComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
            IO.assetManager = new AssetManager();
            IO.tipswindowManager = new TipsWindowManager();
            Hotfix.Hotfix.InitHotfix();
        }
    }
}
