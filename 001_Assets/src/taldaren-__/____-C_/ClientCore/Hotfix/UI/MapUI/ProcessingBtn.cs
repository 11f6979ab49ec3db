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

public class ProcessingBtn : MonoBehaviour
{
    public Processing data;
    public Text nametext;
    public Button selectbtn;

    private void Awake()
    {
        InitBtn();
    }


    public void InitBtn()
    {
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        selectbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "SelectBtn");
        selectbtn.onClick.AddListener(OnShowProcessingGoodsPanel);
    }

    public void InitBtn(Processing data)
    {
        this.data = data;
        nametext.text = data.Name;
    }

    public void OnShowProcessingGoodsPanel()
    {
        ProcessingGoodsPanel pgp = GameUtil.GetComponent<ProcessingGoodsPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingGoods).container);
        pgp.data = data;
    }
}
