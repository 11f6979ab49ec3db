using Model;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

namespace Unity.Hotfix
{
    /// <summary>
    /// 购物车按钮
    /// </summary>
    public class ShoppingCartBtn : MonoBehaviour
    {
        /// <summary>
        /// 配送数据对象
        /// </summary>
        public DeliveryItem data;
        /// <summary>
        /// 信息文本
        /// </summary>
        public Text infotext;

        private void Awake()
        {
            // The Info text is found in Awake so InitBtn(data) can write to it right after
            // AddComponent.
            InitBtn();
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
        /// 初始化按钮
        /// </summary>
        public void InitBtn()
        {
            infotext = gameObject.GetChildComponent<Text>("Info");
        }
        /// <summary>
        /// 初始化配送物品
        /// </summary>
        /// <param name="data"></param>
        public void InitBtn(DeliveryItem data)
        {
            this.data = data;
            // data.Item must be set, or reading its name throws.
            infotext.text = "物品名称: " + data.Item.Name;
        }
    }
}
