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

public class ReportBtn : MonoBehaviour
{
    public Text text;
    public string tips;
    public string info;

    private void Awake()
    {
        text = GameUtil.GetChildComponent<Text>(gameObject, "Text");

        GetComponent<Button>().onClick.AddListener(OnBtn);
    }

    public void InitBtn(string tips,string info)
    {
        text.text = tips;
        this.tips = tips;
        this.info = info;
    }

    public void OnBtn()
    {
        GameUtil.GetComponent<ReportPanel>(IO.panelManager.OpenPanel(PanelType.Report).container).InitPanel(tips,info);
    }
}
