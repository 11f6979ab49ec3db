/*
 * Runs over three frames. It waits one frame and loads the scene, then waits one more so the new
 * scene's main camera exists. It then adds drag and touch components to that camera, handles the
 * listed panels, closes the loading panel, and resets every LoadData field for the next load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Hotfix
{
    /// <summary>
    /// 切换场景：读取界面打开后载入 LoadData 指定的场景，打开、初始化、关闭 LoadData 列出的界面
    /// </summary>
    public class LoadSceneManager : MonoBehaviour
    {
        public void StartLoadScene()
        {
            StartCoroutine(LoadScene());
        }

        private IEnumerator LoadScene()
        {
            yield return null;
            SceneManager.LoadScene(LoadData.loadid);
            yield return null;
            Camera.main.gameObject.AddComponent<CameraMove>();
            Camera.main.gameObject.AddComponent<TouchTest>();
            foreach (PanelType type in LoadData.open)
            {
                IO.panelManager.OpenPanel(type);
            }
            // Runs after the listed panels open and before the others close.
            LoadData.action?.Invoke();
            foreach (PanelType type in LoadData.clear)
            {
                IO.panelManager.ClearPanel(type);
            }
            IO.panelManager.ClearPanel(PanelType.LoadPanel);
            LoadData.loadid = 0;
            LoadData.open.Clear();
            LoadData.clear.Clear();
            LoadData.bloadpanel = false;
            LoadData.action = null;
        }
    }
}
