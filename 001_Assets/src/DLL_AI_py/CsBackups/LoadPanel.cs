using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadPanel : MonoBehaviour
{
    public Image image;

    void Awake()
    {
        InitPanel();
    }

    public void InitPanel()
    {
        image = GameUtil.GetChildComponent<Image>(gameObject, "Image");

        image.rectTransform.DORotate(new Vector3(0, 0, 360), 10).SetEase(Ease.InOutBack);

        if (!LoadData.bloadpanel)
        {
            IO.panelManager.ClearPanel(PanelType.LoadPanel);
        }

        SceneManager.LoadScene(1);
        IO.loadsceneManager.StartLoadScene();
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.SetAsLastSibling();
    }
}
