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


public class ProcesserPanel : MonoBehaviour
{
    public Button backbtn;

    private void Awake()
    {
        InitPanel();
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    private void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        backbtn.onClick.AddListener(OnHidePanel);
    }

    private void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.Processer);
    }
}
