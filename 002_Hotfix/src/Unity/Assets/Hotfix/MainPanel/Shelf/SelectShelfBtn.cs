/*
 * One entry in the shelf picker: it shows a container's name and, when clicked, opens ShelfPanel
 * for that container. Awake finds the children, so InitBtn(Container) can only fill the name after
 * Awake.
 */
using Model;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix
{
    public class SelectShelfBtn:MonoBehaviour
    {
        public Container data;
        public Text nametext;
        public Button btn;
        private void Awake()
        {
            InitBtn();
        }
        public void InitBtn()
        {
            nametext = GameUtil.GetChildComponent<Text>(this.gameObject,"Name");
            btn = GameUtil.GetChildComponent<Button>(this.gameObject,"Btn");
            btn.onClick.AddListener(OnSelect);
        }
        public void InitBtn(Container data)
        {
            this.data = data;
            nametext.text = data.Name;
        }
        public void OnSelect()
        {
            // data must have been set by InitBtn(Container); otherwise ShelfPanel receives null.
            var info= IO.panelManager.OpenPanel(PanelType.ShelfPanel);
            var panel =GameUtil.GetComponent<ShelfPanel>(info.container);
            panel.InitPanel(data);
        }
    }
}
