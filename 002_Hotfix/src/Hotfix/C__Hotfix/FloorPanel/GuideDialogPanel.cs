using Model;
using UnityEngine;
using UnityEngine.UI;

public class GuideDialogPanel : MonoBehaviour
{
    public GuideDialogCommand data;
    public Text information;

    void Awake()
    {
        InitPanel();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void InitPanel()
    {
        information = Hotfix.GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
    }

    public void InitPanel(GuideDialogCommand data)
    {
        this.data = data;
        information.text = data.information;
    }
}
