/*
 * List entry for one Delivery. Awake caches the Info text and hooks the click. InitBtn(Delivery)
 * stores the delivery and shows its FromName. A click opens CommodityPanel and passes that
 * delivery.
 */
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Hotfix
{
    public class DeliveryHistoryBtn : MonoBehaviour
    {
        public Delivery data;
        public Text infotext;
        private void Awake()
        {
            InitBtn();
        }

        private void Start()
        {
        }

        private void Update()
        {

        }

        public void InitBtn()
        {
            infotext = GameUtil.GetChildComponent<Text>(gameObject, "Info");
            GameUtil.GetComponent<Button>(gameObject).onClick.AddListener(OnShowCommodityPanel);
        }
        public void InitBtn(Delivery data)
        {
            // Relies on Awake having set infotext already; only FromName comes from the data, and
            // the rest of the line is fixed colored text.
            this.data = data;
            infotext.text = "<color=#191919>"+data.FromName+"</color>\n<color=#FA7332>4.8分</color>  月销1594" + "<color=#FA7332>\n“点的波霸奶茶，整体很满意”</color>";
        }

        public void OnShowCommodityPanel()
        {
            CommodityPanel panel = GameUtil.GetComponent<CommodityPanel>(IO.panelManager.OpenPanel(PanelType.CommodityPanel, false, null).container);
            panel.InitPanel(data);
        }
    }
}
