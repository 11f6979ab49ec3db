/*
 * Represents one of the user's stores as a row in ProcessingStoreListPanel. Selecting it opens
 * ProcessingGoodsPanel for this store.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class ProcessingStoreListBtn : MonoBehaviour
{
    public Store data;
    public Text nameText;

    void Awake()
    {
        InitBtn();
    }

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    public void InitBtn()
    {
        //initUI
        nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        Button button=GameUtil.GetChildComponent<Button>(this.gameObject, "Button");
        button.onClick.AddListener(OnSelect);


    }
    public void InitBtn(Store data)
    {
        this.data = data;
        this.nameText.text = data.Name;
    }

    public void OnSelect()
    {
        ProcessingGoodsPanel processingGoodsPanel = GameUtil.GetComponent<ProcessingGoodsPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingGoodsPanel).container);
        // The Processing is read from ProcessingStoreListPanel's ProcessingData.data, reached
        // through OpenPanel. That panel's ProcessingData must therefore be set beforehand, or
        // reading .data throws a null reference.
        processingGoodsPanel.data= GameUtil.GetComponent<ProcessingStoreListPanel>(IO.panelManager.OpenPanel(PanelType.ProcessingStoreListPanel).container).ProcessingData.data;
        processingGoodsPanel.store = data;
    }

}
