/*
 * Shows one owned item in the backpack list with its icon, name and owned amount, and opens the
 * shelf picker when its add button is pressed. Awake does nothing, so the caller must use
 * InitBtn(UserItem), which finds the child widgets before filling them.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Hotfix
{
    public class ItemBtn : MonoBehaviour
    {
        public UserItem data;
        public Image iconimage;
        public Text informationtext;
        public Button addbtn;
        private void Awake()
        {
        }
        public void InitBtn()
        {
            iconimage = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
            informationtext = GameUtil.GetChildComponent<Text>(this.gameObject, "Information");
            addbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "AddBtn");
            // Each call to InitBtn adds one more OnAddBtn listener.
            addbtn.onClick.AddListener(OnAddBtn);
        }
        public void InitBtn(UserItem data)
        {
            // The child lookups must run first, because InitRefresh writes into the widgets they
            // find.
            InitBtn();
            this.data = data;
            InitRefresh();

        }
        public void InitRefresh()
        {
            GameUtil.SetBackground(data.Item.Img.ToString(), iconimage, AssetType.ShopItemIcon);
            informationtext.text = data.Item.Name;
            informationtext.text += "\n拥有：" + data.Amount;
        }
        public void OnAddBtn()
        {
            IO.panelManager.OpenPanel(PanelType.SelectShelfPanel);
        }
    }
}
