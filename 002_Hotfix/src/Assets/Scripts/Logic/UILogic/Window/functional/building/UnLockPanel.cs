/*
 * Gatekeeps unlocking the next level of a shelf type before the unlockShelf request is started.
 * The store's UnlockLevel string holds one comma-separated level per shelf type. The request runs
 * only when this type's entry equals level minus one and the player's gold covers the price at
 * shelfDict[BigType][type][level-1].
 */
using Hotfix;
using static Hotfix.IO;
using Model;
using static Model.IO;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class UnLockPanel : MonoBehaviour
{
    public DecorateItemBtn btn;
    public int type;
    public int level;
    public Image icon;
    public Text nameText, goldText, infoText;
    public Button unLockBtn, backBtn;
    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    private void Update()
    {
    }
    public void OnUnlock()
    {
        string[] unlockLevels= UserData.store.UnlockLevel.Split(',');
        if(int.Parse(unlockLevels[type])==level-1)
        {
            if (UserData.user.Gold >= UserData.shelfDict[UserData.store.BigType][type][level - 1].Price)
            {
                StartCoroutine(unlockShelf());
            }
            else
            {
                tips2Manager.CreateTips2("金币不够了");
            }
        }
        else
        {
            tips2Manager.CreateTips2("解锁失败,请解锁之前的");
            // An out-of-order request closes the panel, while an insufficient-gold one leaves it
            // open.
            OnHidePanel();
        }
        
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.UnLockPanel);
    }
}
