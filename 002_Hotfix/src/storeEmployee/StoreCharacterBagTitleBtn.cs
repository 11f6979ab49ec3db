/*
 * A title button for one bag in StoreCharacterBagPanel. InitBtn stores the ViewBag and shows its
 * name, and a click asks the open bag panel to make this the current bag and list its items.
 */
using UnityEngine;
using UnityEngine.UI;
using Model;
using Newtonsoft.Json;
using UnityEngine.Networking;
using IO = Hotfix.IO;
using GameUtil = Hotfix.GameUtil;

public class StoreCharacterBagTitleBtn : MonoBehaviour
{
    /// <summary>
    /// 数据
    /// </summary>
    public ViewBag data;
    /// <summary>
    /// 名字
    /// </summary> 
    public Text nameText;

    private void Awake()
    {
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Text");
        gameObject.GetComponent<Button>().onClick.AddListener(OnShowUserItem);
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    public void InitBtn(ViewBag data)
    {
        this.data = data;
        nameText.text = data.Name;
    }

    /// <summary>
    /// 按钮
    /// </summary>
    public void OnShowUserItem()
    {
        var panel = IO.panelManager.GetPanelInfo(PanelType.StoreCharacterBagPanel).container.GetComponent<StoreCharacterBagPanel>();
        // The bag panel is looked up through panelManager on every click, so it must be open.
        panel.ShowUserItem(this);
        Debug.Log(1);
    }

}
