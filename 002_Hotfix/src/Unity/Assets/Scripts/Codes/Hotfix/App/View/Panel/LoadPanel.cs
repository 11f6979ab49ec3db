/*
 * Shows a spinning loading image, closes itself unless LoadData.bloadpanel is set, then loads
 * scene 1 and starts the scene loader.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

///<summary>
///读取框
///</summary>
public partial class LoadPanel : MonoBehaviour
{
    /// <summary>
    /// 读取球
    /// </summary>
    public Image image;

    /// <summary>
    /// 启动
    /// </summary>
    private void Awake()
    {
        InitPanel();
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    public void InitPanel()
    {
        image = GameUtil.GetChildComponent<Image>(gameObject, "Image");
        image.rectTransform.DORotate(new Vector3(0, 0, 360), 10).SetEase(Ease.InOutBack);
        // When bloadpanel is false the panel is cleared at once, but the scene load below still
        // runs.
        if (LoadData.bloadpanel == false)
        {
            IO.panelManager.ClearPanel(PanelType.LoadPanel);
        }
        SceneManager.LoadScene(1);
        IO.loadsceneManager.StartLoadScene();
    }
}
