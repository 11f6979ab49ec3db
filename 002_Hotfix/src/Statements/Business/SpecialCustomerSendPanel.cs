using Model;
using Hotfix;
using IO = Hotfix.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Unity.Hotfix
{
    /// <summary>
    /// 特殊经营者送往面板脚本
    /// </summary>
    public class SpecialCustomerSendPanel : MonoBehaviour
    {
        /// <summary>
        /// 经营者数据对象
        /// </summary>
        public Character data;
        /// <summary>
        /// 回退按钮
        /// </summary>
        public Button backbtn;
        /// <summary>
        /// 按钮父层
        /// </summary>
        public GameObject Content;

        private void Awake()
        {
            // Awake binds only the back button. The list is filled when the caller invokes
            // InitPanel(data).
            backbtn = gameObject.GetChildComponent<Button>("BG", "BackBtn");
            Content = gameObject.GetChildGameObject("ScrollView", "Viewport", "Content");
            backbtn.onClick.AddListener(OnHidePanel);
        }
        /// <summary>
        /// Start is called before the first frame update
        /// </summary>
        void Start()
        {
            
        }
        /// <summary>
        /// Update is called once per frame
        /// </summary>
        void Update()
        {
            
        }
        /// <summary>
        /// 初始化面板
        /// </summary>
        /// <param name="data"></param>
        public void InitPanel(Character data)
        {
            this.data = data;
            // Runs before the buttons below are added, so it only touches children already under
            // Content.
            InitRefresh();
            foreach (UserCharacter userCharacter in UserData.userCharacterDict.Values)
            {
                CharacterSendBtn btn = GameUtil.AddComponent<CharacterSendBtn>(Model.IO.assetManager.LoadGameObject("CharacterSendBtn", true, Content.transform, true, AssetType.Prefab, AssetType.UI));
                // One send button is created per owned character. The 2 is passed through to
                // CharacterSendBtn as it is.
                btn.InitBtn(userCharacter, 2);
            }
        }
        /// <summary>
        /// 刷新界面
        /// </summary>
        public void InitRefresh()
        {
            foreach (Transform trans in Content.transform)
            {
                // Every child of Content is expected to carry a CharacterSendBtn.
                CharacterSendBtn btn = GameUtil.GetComponent<CharacterSendBtn>(trans.gameObject);
                btn.InitRefresh();
            }
        }
        /// <summary>
        /// 隐藏本界面
        /// </summary>
        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.SpecialCustomerSendPanel);
        }
    }
}
