/*
 * Builds the goods list for one delivery order. Awake looks up the info text and the scroll
 * content and makes the back button close the panel; InitPanel then adds one CommodityBtn for each
 * item under that content.
 */
using System.Collections.Generic;
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 配送单的商品：每件商品一个 CommodityBtn，加入购物车后显示件数
/// </summary>
public class CommodityPanel : MonoBehaviour
{
    /// <summary>
    /// 购物车
    /// </summary>
    public List<DeliveryItem> shoppingCartPanelList = new List<DeliveryItem>();

    /// <summary>
    /// 购物车信息
    /// </summary>
    public Text info;

    public GameObject content;

    private void Awake()
    {
        info = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn").onClick.AddListener(() => IO.panelManager.ClearPanel(PanelType.CommodityPanel));
    }

    public void InitPanel(Delivery data)
    {
        foreach (DeliveryItem item in data.DeliveryItems)
        {
            // Awake must have run first, because content is the parent for each loaded button.
            GameUtil.AddComponent<CommodityBtn>(Model.IO.assetManager.LoadGameObject("CommodityBtn", false, content.transform, true, AssetType.Prefab)).InitBtn(item);
        }
    }
}
