/*
 * Represents one Processing entry as a row built by ProcessingPanel. Awake finds the Name text and
 * SelectBtn, InitBtn(Processing) shows the name, and selecting opens ProcessingGoodsPanel for that
 * entry.
 */
using Hotfix;
using Model;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProcessingBtn : MonoBehaviour
{
    public Processing data;
    public Text nametext;
    public Button selectbtn;

    void Awake()
    {
        InitBtn();
    }

    public void InitBtn()
    {
        //initUI
        nametext = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        selectbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "SelectBtn");
        //AddListener
        selectbtn.onClick.AddListener(OnShowProcessingGoodsPanel);

    }

    public void InitBtn(Processing data)
    {
        this.data = data;
        nametext.text = data.Name;
    }

    public void OnShowProcessingGoodsPanel()
    {
        // data and store are set right after OpenPanel returns. ProcessingGoodsPanel reads data in
        // the InitPanel it runs from Start, so both fields are in place before its item request
        // builds the URL.
        ProcessingGoodsPanel processingGoodsPanel = GameUtil.GetComponent<ProcessingGoodsPanel>(Hotfix.IO.panelManager.OpenPanel(PanelType.ProcessingGoodsPanel).container);
        processingGoodsPanel.data = data;
        processingGoodsPanel.store = UserData.store;
    }

}
