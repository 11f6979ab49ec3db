/*
 * Builds the persistent GUI root, adds every shared manager to this object and records each one in
 * IO, and adds CameraMove to the main camera. Only then does it start the hotfix code, so all IO
 * fields are set before that code runs.
 */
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
            IO.assetManager = gameObject.AddComponent<AssetManager>();
            IO.tipswindowManager = gameObject.AddComponent<TipsWindowManager>();
            IO.tipsManager = gameObject.AddComponent<TipsManager>();
            IO.tips2Manager = gameObject.AddComponent<Tips2Manager>();
            IO.tips3Manager = gameObject.AddComponent<Tips3Manager>();
            IO.guideManager = gameObject.AddComponent<GuideManager>();
            IO.adManager = gameObject.AddComponent<AdManager>();
            // Throws a NullReferenceException if the first scene has no enabled camera tagged
            // MainCamera.
            Camera.main.gameObject.AddComponent<CameraMove>();
            IO.mapcontrollerManager = gameObject.AddComponent<MapControllerManager>();
            Hotfix.Hotfix.InitHotfix();
        }
    }
}
