/*
 * Shows tips as the button label. On click it opens ReportPanel and passes it the tips and info
 * strings stored by InitBtn. Awake wires the click on the Button of this same GameObject.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class ReportBtn : MonoBehaviour
{
    public Text text;
    public string tips;
    public string info;

    void Awake()
    {
        text = GameUtil.GetChildComponent<Text>(this.gameObject, "Text");

        GetComponent<Button>().onClick.AddListener(OnBtn);
    }
    public void InitBtn(string tips, string info)
    {
        text.text = tips;
        this.tips = tips;
        this.info = info;
    }
    public void OnBtn()
    {
        ReportPanel reportPanel = GameUtil.GetComponent<ReportPanel>(IO.panelManager.OpenPanel(PanelType.ReportPanel).container);
        reportPanel.InitPanel(tips,info);
    }
}
