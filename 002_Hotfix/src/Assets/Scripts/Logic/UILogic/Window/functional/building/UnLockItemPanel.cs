/*
 * Checks locally whether the player may unlock the next level of one item type before starting the
 * UnlockItem request. OnUnlock first tests the store level against the item's OpenLevel, then
 * requires that the store's recorded unlock level for this type is exactly one below the requested
 * level, then that gold covers UnlockPrice. Each failed check shows a tip instead of sending
 * anything.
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

public partial class UnLockItemPanel : MonoBehaviour
{
    public BackpackItemBtn btn;
    public int type;
    public int level;
    public Text nameText, goldText,infoText;
    public Image icon;
    public Button unLockBtn, backBtn;
    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Image", "Image");
        unLockBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "UnLockBtn");
        unLockBtn.onClick.AddListener(OnUnlock);
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject,  "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        goldText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "UnLockBtn", "Text");
    }
    private void Update()
    {
    }
    public void OnUnlock()
    {
        // itemDict is indexed by store BigType, item type and zero-based level, so level 1 reads
        // entry 0.
        if(UserData.store.Level < UserData.itemDict[UserData.store.BigType][type][level - 1].OpenLevel)
        {
            tips2Manager.CreateTips2("店铺等级太低，无法解锁！");
            return;
        }
        string[] unlockLevels= UserData.store.UnlockItemLevel.Split(',');
        // Levels unlock in order: requesting level 3 needs this type's comma-separated entry to
        // read 2; any other value closes the panel.
        if (int.Parse(unlockLevels[type]) == level - 1)
        {
            if (UserData.user.Gold >= UserData.itemDict[UserData.store.BigType][type][level - 1].UnlockPrice)
            {
                StartCoroutine(UnlockItem());
            }
            else
            {
                tips2Manager.CreateTips2("钱不够了");
            }
        }
        else
        {
            tips2Manager.CreateTips2("解锁失败,请解锁之前的");
            OnHidePanel();
        }
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.UnLockItemPanel);
    }
}
