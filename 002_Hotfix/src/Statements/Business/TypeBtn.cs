/*
 * Category button for ShopPanel's goods view, which filters the player's own items instead of
 * fetching shop goods. ShopPanel adds one per shop type and calls InitBtn(type). Because Awake is
 * empty, InitBtn(type) does its own Button lookup and then sets the default sprite for the type's
 * Index. A click resets every button in ShopPanel.types to its default sprite, gives this one its
 * selected sprite, and calls ShopPanel.RefreshStorageItem with this Index.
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
    /// 类别按键的数据及实现
    /// </summary>
    public class TypeBtn : MonoBehaviour
    {
        /// <summary>
        /// 当前按钮类型
        /// </summary>
        public ShopType type;
        /// <summary>
        /// 类型按钮
        /// </summary>
        public Button typebtn;

        private void Awake()
        {
            
        }
        /// <summary>
        /// 初始化按钮
        /// </summary>
        public void InitBtn()
        {
            // AddListener does not replace earlier listeners, so calling InitBtn(type) twice would
            // make one click run OnTypeBtn twice.
            typebtn = GameUtil.GetComponent<Button>(gameObject);
            typebtn.onClick.AddListener(OnTypeBtn);
        }
        /// <summary>
        /// 初始化按钮类型
        /// </summary>
        /// <param name="type"></param>
        public void InitBtn(ShopType type)
        {
            // Must run before the switch below, which reads typebtn.image.
            InitBtn();
            this.type = type;
            // As in ShopTypeBtn, a non-numeric Index throws FormatException, and numbers outside 1
            // to 6 keep the prefab's sprite.
            switch (int.Parse(type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育默认@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童默认@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 3:
                    GameUtil.SetBackground("家居默认@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 4:
                    GameUtil.SetBackground("时装默认@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 5:
                    GameUtil.SetBackground("电子默认@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包默认@2x", typebtn.image, AssetType.Sprite);
                    break;
            }
        }
        /// <summary>
        /// 刷新储物背包按钮
        /// </summary>
        public void OnTypeBtn()
        {
            // Found through panelManager on every click, so a ShopPanel must be registered under
            // PanelType.ShopPanel at that time.
            ShopPanel shoppanel = GameUtil.GetComponent<ShopPanel>(IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container);

            // Resetting all buttons first, this one included, leaves only this button with a 选中
            // sprite once the switch below runs.
            foreach (TypeBtn btn in shoppanel.types)
            {
                switch (int.Parse(btn.type.Index))
                {
                    case 1:
                        GameUtil.SetBackground("体育默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                    case 2:
                        GameUtil.SetBackground("儿童默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                    case 3:
                        GameUtil.SetBackground("家居默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                    case 4:
                        GameUtil.SetBackground("时装默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                    case 5:
                        GameUtil.SetBackground("电子默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                    case 6:
                        GameUtil.SetBackground("箱包默认@2x", btn.typebtn.image, AssetType.Sprite);
                        break;
                }
            }

            switch (int.Parse(type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育选中@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童选中@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 3:
                    GameUtil.SetBackground("家居选中@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 4:
                    GameUtil.SetBackground("时装选中@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 5:
                    GameUtil.SetBackground("电子选中@2x", typebtn.image, AssetType.Sprite);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包选中@2x", typebtn.image, AssetType.Sprite);
                    break;
            }

            // For example, Index "5" gets 电子选中@2x, and the goods view then shows only owned items
            // whose MainType parent type is 5.
            shoppanel.RefreshStorageItem(int.Parse(type.Index));
        }
    }
}
