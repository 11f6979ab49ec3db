/*
 * Represents one DeliveryItem as a goods row inside ProcessingGoodsPanel. Pressing AddBtn puts
 * that item into the panel's cart list.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcessingGoodsBtn : MonoBehaviour
{
    public DeliveryItem data;
    public Processing processingData;
    public Store store;
    public Text nametext;
    public Button buybtn;

    void Awake()
    {
        InitBtn();
    }

    public void InitBtn()
    {
        //initUI
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        buybtn= GameUtil.GetChildComponent<Button>(this.gameObject, "AddBtn");
        //AddListener
        buybtn.onClick.AddListener(OnAddBtn);

    }

    public void InitBtn(DeliveryItem data,Processing processingData,Store store)
    {
        this.data = data;
        this.processingData = processingData;
        this.store = store;
        nametext.text = data.Item.Name;
    }

    public void OnAddBtn()
    {

        // The open ProcessingGoodsPanel is looked up on every press. Pressing the same row again
        // finds its own DeliveryItem instance in the list. The first press sets Amount to 1 and
        // adds the item; the second raises Amount to 2 while the list count stays 1.
        ProcessingGoodsPanel processingGoodsPanel = GameUtil.GetComponent<ProcessingGoodsPanel>(Hotfix.IO.panelManager.GetPanelInfo(PanelType.ProcessingGoodsPanel).container);
        if (processingGoodsPanel.list.Contains(data))
        {
            data.Amount++;
        }
        else
        {
            data.Amount = 1;
            processingGoodsPanel.list.Add(data);
        }
        // The cart label counts distinct entries, not the sum of their Amount values.
        processingGoodsPanel.buytext.text = "购物车" + processingGoodsPanel.list.Count + "件物品";
    }

   

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.ProcessingGoodsPanel);

    }
}
