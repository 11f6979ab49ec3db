/*
 * Lists every container in UserData.containers as a SelectShelfBtn under the scroll view's
 * content, building the list once in Awake, and closes from its back button.
 */
using UnityEngine;
using Model;
using UnityEngine.UI;
namespace Hotfix
{
    public class SelectShelfPanel:MonoBehaviour
    {
        public Button backbtn;
        public Text titletext;
        public GameObject Content;
        private void Awake()
        {
            InitPanel();
        }
        public void InitPanel()
        {
            backbtn = GameUtil.GetChildComponent<Button>(this.gameObject,"BG","BackBtn");
            titletext = GameUtil.GetChildComponent<Text>(this.gameObject,"BG","Title");
            Content = GameUtil.GetChildGameObject(this.gameObject,"ScrollView","Viewport","Content");
            backbtn.onClick.AddListener(OnHidePanel);
            foreach (var item in UserData.containers.Values)
            {
                // Unity runs Awake inside AddComponent when the object is active. The next line
                // depends on that, because InitBtn(item) writes to the name text found there.
                GameObject go = Model.IO.assetManager.LoadGameObject("SelectShelfBtn",false,Content.transform,true,AssetType.UIPanel,AssetType.ShelfCommands);
                SelectShelfBtn btn = GameUtil.AddComponent<SelectShelfBtn>(go);
                btn.InitBtn(item);
            }
        }
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.SelectShelfPanel);
        }
    }
}
