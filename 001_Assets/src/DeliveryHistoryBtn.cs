/*
 * Shows one delivery's source name in a rich-text label and, when the button itself is clicked,
 * opens the commodity panel for that delivery.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DeliveryHistoryBtn : MonoBehaviour
{
    public Delivery data;
    public Text infotext;
    private void Awake()
    {

        InitBtn();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitBtn()
    {
        infotext = GameUtil.GetChildComponent<Text>(this.gameObject, "Info");
        GameUtil.GetComponent<Button>(this.gameObject).onClick.AddListener(OnShowCommodityPanel);
    }

    public void InitBtn(Delivery data)
    {
        this.data = data;
        // Only FromName comes from the data; the rest of the markup is fixed text.
        infotext.text = "<color=#191919>" + data.FromName + "</color>\n<color=#FA7332>4.8分</color>  月销1594<color=#FA7332>\n“点的波霸奶茶，整体很满意”</color>";
    }

    public void OnShowCommodityPanel()
    {
        // Passes the Delivery last stored by InitBtn(Delivery).
        CommodityPanel commodityPanel = GameUtil.GetComponent<CommodityPanel>(IO.panelManager.OpenPanel(PanelType.CommodityPanel).container);
        commodityPanel.InitPanel(data);
    }

   

}
