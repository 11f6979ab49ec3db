using UnityEngine;
using TencentMap;
using TencentMap.CoordinateSystem;
using TencentMap.MapUI;
using TencentMap.MapUI.Event;
using UnityEngine.EventSystems;
using Object = System.Object;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Hotfix;

public class ProcessingGoodsBtn : MonoBehaviour
{
    public DeliveryItem data;
    public Processing processingData;
    public Store store;
    public Text nametext;
    public Button buybtn;

    private void Awake()
    {
        InitBtn();
    }

    public void InitBtn()
    {
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        buybtn = GameUtil.GetChildComponent<Button>(this.gameObject, "AddBtn");
        buybtn.onClick.AddListener(OnAddBtn);
    }

    public void InitBtn(DeliveryItem data, Processing processingData, Store store)
    {
        this.data = data;
        this.processingData = processingData;
        this.store = store;
        nametext.text = data.Item.Name;
    }

    public void OnAddBtn()
    {       
        ProcessingGoodsPanel pgp = GameUtil.GetComponent<ProcessingGoodsPanel>(IO.panelManager.GetPanelInfo(PanelType.ProcessingGoods).container);
        if (pgp.list.Contains(data))
        {
            data.Amount++;
        }
        else
        {
            data.Amount = 1;
            pgp.list.Add(data);
        }
        pgp.buytext.text = "购物车" + pgp.list.Count + "件物品";
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.ProcessingGoods);
    }
}
