using TencentMap;
using TencentMap.CoordinateSystem;
using TencentMap.MapUI;
using TencentMap.MapUI.Event;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = System.Object;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Hotfix;

public class ProcessingStoreListBtn : MonoBehaviour
{
    public Store data;
    public Text nameText;

    private void Awake()
    {
        InitBtn();
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void InitBtn()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        GameUtil.GetChildComponent<Button>(gameObject, "Button").onClick.AddListener(OnSelect);
    }

    public void InitBtn(Store data)
    {
        this.data = data;
        nameText.text = data.Name;
    }

    public void OnSelect()
    {
        ProcessingGoodsPanel pgp = GameUtil.GetComponent<ProcessingGoodsPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingGoods).container);
        pgp.data = GameUtil.GetComponent<ProcessingStoreListPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingStoreList).container).ProcessingData.data;
        pgp.store = data;
    }
}
