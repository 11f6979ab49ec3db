/*
 * Category button on the collection tab of ShopPanel, used to filter owned items by category.
 * Awake does nothing, so InitBtn(type) calls InitBtn() itself to find the Button and attach the
 * click handler, then stores the category and shows its default sprite. A click resets every
 * button in ShopPanel.types to its default sprite, switches this one to its selected sprite, and
 * has the panel rebuild the item list for this index.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class TypeBtn : MonoBehaviour
{
    public ShopType type;

    public Button typebtn;
    void Awake()
    {
    }

    public void InitBtn()
    {
        // Each call attaches another OnTypeBtn listener, so calling it twice would make one click
        // run the handler twice.
        typebtn = GameUtil.GetComponent<Button>(gameObject);
        typebtn.onClick.AddListener(OnTypeBtn);
    }

    //初始化按钮
    public void InitBtn(ShopType type)
    {
        InitBtn();
        this.type = type;
        // Sprites go on the Button's own image; Index must parse as an integer, and values outside
        // 1–6 keep the prefab sprite.
        switch (int.Parse(type.Index))
        {
            case 1:
                GameUtil.SetBackground("体育默认@2x", typebtn.image, AssetType.Atlas);
                break;
            case 2:
                GameUtil.SetBackground("儿童默认@2x", typebtn.image, AssetType.Atlas);
                break;
            case 3:
                GameUtil.SetBackground("家居默认@2x", typebtn.image, AssetType.Atlas);
                break;
            case 4:
                GameUtil.SetBackground("时装默认@2x", typebtn.image, AssetType.Atlas);
                break;
            case 5:
                GameUtil.SetBackground("电子默认@2x", typebtn.image, AssetType.Atlas);
                break;
            case 6:
                GameUtil.SetBackground("箱包默认@2x", typebtn.image, AssetType.Atlas);
                break;
        }
    }

    public void OnTypeBtn()
    {
        ShopPanel shoppanel = GameUtil.GetComponent<ShopPanel>(IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container);
        // Walks the panel's types list, so only buttons registered there are reset.
        foreach (TypeBtn btn in shoppanel.types)
        {
            switch (int.Parse(btn.type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
                case 3:
                    GameUtil.SetBackground("家居默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
                case 4:
                    GameUtil.SetBackground("时装默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
                case 5:
                    GameUtil.SetBackground("电子默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包默认@2x", btn.typebtn.image, AssetType.Atlas);
                    break;
            }
        }
        switch (int.Parse(type.Index))
        {
            case 1:
                GameUtil.SetBackground("体育选中@2x", typebtn.image, AssetType.Atlas);
                break;
            case 2:
                GameUtil.SetBackground("儿童选中@2x", typebtn.image, AssetType.Atlas);
                break;
            case 3:
                GameUtil.SetBackground("家居选中@2x", typebtn.image, AssetType.Atlas);
                break;
            case 4:
                GameUtil.SetBackground("时装选中@2x", typebtn.image, AssetType.Atlas);
                break;
            case 5:
                GameUtil.SetBackground("电子选中@2x", typebtn.image, AssetType.Atlas);
                break;
            case 6:
                GameUtil.SetBackground("箱包选中@2x", typebtn.image, AssetType.Atlas);
                break;
        }
        // RefreshStorageItem keeps items whose BigType equals this index; for example, Index "3"
        // shows only items with BigType 3.
        shoppanel.RefreshStorageItem(int.Parse(type.Index));
    }
}
