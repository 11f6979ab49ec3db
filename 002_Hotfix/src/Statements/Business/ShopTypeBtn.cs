/*
 * Left-column category button for ShopPanel's purchase view. ShopPanel adds one per shop type and
 * calls InitBtn(type) to set its default sprite from the type's Index; by then Awake has cached
 * the Image, the NewTips image and the Button and hooked up the click. A click resets every button
 * in ShopPanel.shoptypes to its default sprite, gives this one its selected sprite, and asks
 * ShopPanel.RefreshItem to load goods for this Index.
 */
using System;
using Model;
using Hotfix;
using IO = Hotfix.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Unity.Hotfix
{
    /// <summary>
    /// 左侧栏类别导航按键的数据及实现
    /// </summary>
    public class ShopTypeBtn : MonoBehaviour
    {
        /// <summary>
        /// 当前按钮类型
        /// </summary>
        public ShopType type;
        /// <summary>
        /// 按钮图像
        /// </summary>
        public Image iconimage;
		/// <summary>
		/// 新标签图片
		/// </summary>
		public Image newtipsimage;
		/// <summary>
		/// 按下按钮
		/// </summary>
		public Button shoptypebtn;
        /// <summary>
        /// 在面板被指定时初始化
        /// </summary>
        private void Awake()
        {
            // Runs before ShopPanel calls InitBtn(type), so iconimage is already set when the
            // sprite is chosen.
            InitBtn();
        }
		/// <summary>
		/// 初始化按钮
		/// </summary>
		public void InitBtn()
		{
            iconimage = GameUtil.GetComponent<Image>(gameObject);
            newtipsimage = gameObject.GetChildComponent<Image>("NewTips");
            shoptypebtn = GameUtil.GetComponent<Button>(gameObject);
            shoptypebtn.onClick.AddListener(OnShopTypeBtn);
		}
        /// <summary>
        /// 初始化按钮类目
        /// </summary>
        /// <param name="type"></param>
        public void InitBtn(ShopType type)
        {
            this.type = type;

            // Index is a string parsed with int.Parse, so a non-numeric value throws
            // FormatException. Only 1 to 6 have sprites; any other number leaves the prefab's
            // image as it was.
            switch (int.Parse(type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育默认@2x", iconimage, AssetType.Sprite);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童默认@2x", iconimage, AssetType.Sprite);
                    break;
                case 3:
                    GameUtil.SetBackground("家居默认@2x", iconimage, AssetType.Sprite);
                    break;
                case 4:
                    GameUtil.SetBackground("时装默认@2x", iconimage, AssetType.Sprite);
                    break;
                case 5:
                    GameUtil.SetBackground("电子默认@2x", iconimage, AssetType.Sprite);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包默认@2x", iconimage, AssetType.Sprite);
                    break;
            }
        }
        /// <summary>
        /// 刷新商品按钮
        /// </summary>
        public void OnShopTypeBtn()
        {
            // The panel is found through panelManager rather than a stored reference, so a
            // ShopPanel must be registered under PanelType.ShopPanel when this button is clicked.
            ShopPanel shoppanel = GameUtil.GetComponent<ShopPanel>(IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container);

            // Resetting every button first, including this one, means that after the switch below
            // only this button shows a 选中 sprite.
            foreach (ShopTypeBtn btn in shoppanel.shoptypes)
            {
                switch (int.Parse(btn.type.Index))
                {
                    case 1:
                        GameUtil.SetBackground("体育默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                    case 2:
                        GameUtil.SetBackground("儿童默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                    case 3:
                        GameUtil.SetBackground("家居默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                    case 4:
                        GameUtil.SetBackground("时装默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                    case 5:
                        GameUtil.SetBackground("电子默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                    case 6:
                        GameUtil.SetBackground("箱包默认@2x", btn.iconimage, AssetType.Sprite);
                        break;
                }
            }

            switch (int.Parse(type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育选中@2x", iconimage, AssetType.Sprite);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童选中@2x", iconimage, AssetType.Sprite);
                    break;
                case 3:
                    GameUtil.SetBackground("家居选中@2x", iconimage, AssetType.Sprite);
                    break;
                case 4:
                    GameUtil.SetBackground("时装选中@2x", iconimage, AssetType.Sprite);
                    break;
                case 5:
                    GameUtil.SetBackground("电子选中@2x", iconimage, AssetType.Sprite);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包选中@2x", iconimage, AssetType.Sprite);
                    break;
            }

            // For example, a button with Index "3" gets 家居选中@2x and calls RefreshItem(3), which
            // drops the current goods and requests itemType=3.
            shoppanel.RefreshItem(int.Parse(type.Index));
        }
    }
}
