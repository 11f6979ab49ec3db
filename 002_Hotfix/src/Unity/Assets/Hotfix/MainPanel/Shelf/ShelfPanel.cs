/*
 * Shows one store container: its name, a fill count against a capacity of Level × 100, the goods
 * already on it in Content1, and the bag goods of the same MainType in Content2. Opening it also
 * opens the character bag panel and stops camera movement; OnHidePanel undoes both and closes the
 * two panels. InitRefresh rebuilds the lists after data or UserData.userItemDict change.
 */
using UnityEngine;
using Model;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using DG.Tweening;
namespace Hotfix
{
    public class ShelfPanel:MonoBehaviour
    {
        public Container data;
        public Button backbtn;
        public Text infotext;
        public Text titletext;
        public GameObject Content1;
        public GameObject Content2;
        private void Awake()
        {
            InitPanel();
        }
        /// <summary>
        /// Caches the widgets under BG and the two scroll views; every other method writes into
        /// these.
        /// </summary>
        public void InitPanel()
        {
            backbtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","BackBtn");
            infotext = GameUtil.GetChildComponent<Text>(this.gameObject,"Info");
            titletext = GameUtil.GetChildComponent<Text>(this.gameObject,"BG","Title");
            Content1 = GameUtil.GetChildGameObject(this.gameObject,"ScrollView1","Viewport","Content");
            Content2 = GameUtil.GetChildGameObject(this.gameObject,"ScrollView2","Viewport","Content");
            backbtn.onClick.AddListener(OnHidePanel);
        }
        /// <summary>
        /// Must run after Awake, which finds Content1, Content2 and the texts. A null UserItems
        /// array means an empty shelf, and only the count is written. Otherwise the amounts are
        /// summed, so Level 2 with entries of 30 and 45 shows "75 / 200".
        /// </summary>
        public void InitPanel(Container data)
        {
            IO.panelManager.OpenPanel(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>().InitPanel(true);
            // Camera movement stays off while the panel is open; OnHidePanel turns it back on.
            Camera.main.gameObject.GetComponent<CameraMove>().isMove = false;
            this.data = data;
            Debug.Log(data.Name);
            titletext.text = data.Name;
            if (data.UserItems == null)
            {
                infotext.text = "0 / " + (data.Level * 100);
            }
            else
            {
                int amount = 0;
                if (data.UserItems.Length != 0)
                {
                    foreach (var item in data.UserItems)
                    {
                        // Mode 1 buttons act as on-shelf items, so clicking one takes it off sale.
                        GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,Content1.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                        ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                        btn.InitBtn(item,1);
                        amount += item.Amount;
                    }

                }
                infotext.text = amount + " / " + (data.Level * 100);
            }
            // The lookup uses each value's own Id as the key, so an entry stored under a different
            // key throws KeyNotFoundException.
            foreach (var item in UserData.userItemDict.Values)
            {
                if (item.Item.MainType == data.MainType)
                {
                    // Mode 2 buttons act as bag items, so clicking one opens PutShelfPanel.
                    GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,Content2.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                    ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                    btn.InitBtn(UserData.userItemDict[item.Id],2);
                    
                }
            }
        }
        /// <summary>
        /// Content2 is always emptied and refilled. Content1 is emptied and rebuilt only when
        /// UserItems is not null; otherwise only the count resets to 0.
        /// </summary>
        public void InitRefresh()
        {
            foreach (Transform item in Content2.transform)
            {
                GameUtil.SafeDestroy(item.gameObject);
            }
            if(data.UserItems==null)
            {
                infotext.text = "0 / " + (data.Level * 100);
            }
            else
            {
                foreach (Transform item in Content1.transform)
                {
                    GameUtil.SafeDestroy(item.gameObject);
                }
                int amount = 0;
                foreach (var item in data.UserItems)
                {
                    GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,Content1.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                    ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                    btn.InitBtn(item,1);
                    amount += item.Amount;
                }

                infotext.text = amount + " / " + (data.Level * 100);
            }
            foreach (var item in UserData.userItemDict.Values)
            {
                if (item.Item.MainType == data.MainType)
                {
                    GameObject go = Model.IO.assetManager.LoadGameObject("ShelfItemBtn",false,Content2.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                    ShelfItemBtn btn = GameUtil.AddComponent<ShelfItemBtn>(go);
                    btn.InitBtn(UserData.userItemDict[item.Id],2);
                    
                }
            }
        }
        /// <summary>
        /// Restores camera movement before closing this panel and the bag panel opened in
        /// InitPanel(Container).
        /// </summary>
        public void OnHidePanel()
        {
            Camera.main.gameObject.GetComponent<CameraMove>().isMove = true;
            IO.panelManager.ClearPanel(PanelType.ShelfPanel);
            IO.panelManager.ClearPanel(PanelType.StoreCharacterBagPanel);
        }
    }
}
