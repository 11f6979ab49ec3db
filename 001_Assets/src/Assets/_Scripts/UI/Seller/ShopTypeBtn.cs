/*
 * Category button on the purchase tab of ShopPanel. Awake looks up the button's own Image, its
 * NewTips child image and its Button, and wires the click. ShopPanel then calls InitBtn(type) to
 * store the category and show its default sprite. A click sets every button in ShopPanel.shoptypes
 * back to its default sprite, switches this one to its selected sprite, and has the panel load
 * goods for this category's index.
 */
using DG.Tweening;
using Hotfix;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopTypeBtn : MonoBehaviour
{
    /// <summary>
    /// Category shown by this button; its Index string is parsed as an integer both to choose
    /// sprites and to choose the goods request type.
    /// </summary>
    public ShopType type;

    public Image iconimage;
    public Image newtipsimage;
    public Button shoptypebtn;
    void Awake()
    {
        // Must run before InitBtn(type), which uses the iconimage found here.
        InitBtn();
    }
    //初始化按钮
    public void InitBtn()
    {
        iconimage = GameUtil.GetComponent<Image>(gameObject);
        newtipsimage = GameUtil.GetChildComponent<Image>(gameObject, "NewTips");
        shoptypebtn = GameUtil.GetComponent<Button>(gameObject);
        shoptypebtn.onClick.AddListener(OnShopTypeBtn);
    }

    //初始化按钮
    public void InitBtn(ShopType type)
    {
        this.type = type;
        // Index is parsed on each use: a non-numeric Index throws FormatException, and a value
        // outside 1–6 leaves the image unchanged.
        switch (int.Parse(type.Index))
        {
            case 1:
                GameUtil.SetBackground("体育默认@2x", iconimage, AssetType.Atlas);
                break;
            case 2:
                GameUtil.SetBackground("儿童默认@2x", iconimage, AssetType.Atlas);
                break;
            case 3:
                GameUtil.SetBackground("家居默认@2x", iconimage, AssetType.Atlas);
                break;
            case 4:
                GameUtil.SetBackground("时装默认@2x", iconimage, AssetType.Atlas);
                break;
            case 5:
                GameUtil.SetBackground("电子默认@2x", iconimage, AssetType.Atlas);
                break;
            case 6:
                GameUtil.SetBackground("箱包默认@2x", iconimage, AssetType.Atlas);
                break;
        }
    }

    //商店分类按钮点击
    public void OnShopTypeBtn()
    {
        ShopPanel shoppanel = GameUtil.GetComponent<ShopPanel>(IO.panelManager.GetPanelInfo(PanelType.ShopPanel).container);
        // Resetting every button first means only one icon shows the selected state, whichever was
        // highlighted before.
        foreach(ShopTypeBtn btn in shoppanel.shoptypes)
        {
            switch (int.Parse(btn.type.Index))
            {
                case 1:
                    GameUtil.SetBackground("体育默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
                case 2:
                    GameUtil.SetBackground("儿童默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
                case 3:
                    GameUtil.SetBackground("家居默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
                case 4:
                    GameUtil.SetBackground("时装默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
                case 5:
                    GameUtil.SetBackground("电子默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
                case 6:
                    GameUtil.SetBackground("箱包默认@2x", btn.iconimage, AssetType.Atlas);
                    break;
            }
        }
        switch (int.Parse(type.Index))
        {
            case 1:
                GameUtil.SetBackground("体育选中@2x", iconimage, AssetType.Atlas);
                break;
            case 2:
                GameUtil.SetBackground("儿童选中@2x", iconimage, AssetType.Atlas);
                break;
            case 3:
                GameUtil.SetBackground("家居选中@2x", iconimage, AssetType.Atlas);
                break;
            case 4:
                GameUtil.SetBackground("时装选中@2x", iconimage, AssetType.Atlas);
                break;
            case 5:
                GameUtil.SetBackground("电子选中@2x", iconimage, AssetType.Atlas);
                break;
            case 6:
                GameUtil.SetBackground("箱包选中@2x", iconimage, AssetType.Atlas);
                break;
        }
        // The parsed Index becomes the itemType of the goods request that RefreshItem starts,
        // after it clears the current goods.
        shoppanel.RefreshItem(int.Parse(type.Index));
    }

}
