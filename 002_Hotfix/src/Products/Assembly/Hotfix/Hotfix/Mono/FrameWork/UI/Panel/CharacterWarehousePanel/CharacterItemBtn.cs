/*
 * A warehouse entry for one character type at one level, with three display modes. Awake finds the
 * widgets, binds the Button on this object to OnUnlock, and hides all three panels. InitBtn(type,
 * level) then sets the name, unlock price and portrait from UserData.characterDict[type] and calls
 * InitRefresh. InitRefresh shows panel2 for level 0 and panel3 for a positive level. It switches
 * to panel1 with the framed background when UserData.store.UseCharacterLevel lists this level for
 * this type. Update fills the work progress bar each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using UnityEngine.Events;
using Hotfix;
using Model;
using DG.Tweening;
using static Hotfix.IO;

/// <summary>
/// 店员仓库里的按钮
/// </summary>
public partial class CharacterItemBtn : MonoBehaviour
{
    /// <summary>
    /// Index into UserData.characterDict and into the comma list UserData.store.UseCharacterLevel.
    /// </summary>
    public int type;//第几种店员
    /// <summary>
    /// 0 means locked; a positive level n reads entry n-1 of characterDict[type].
    /// </summary>
    public int level;//店员等级
    public Image icon;//通过形象来更改按钮边框(画框)
    public Image icon1;//通过形象来更改半身形象
    public Text nameText;//姓名文本
    public Text levelText;//等级文本
    public Image stateImage;//出勤状态标识
    public Button unlockBtn;//解锁按钮
    public Image work;//熟练度进度条
    public GameObject panel1;//出勤状态下的按钮显示
    public GameObject panel2;//未解锁状态下的按钮显示
    public GameObject panel3;//已解锁状态下的按钮显示（升级界面）
    public Text unlockGoldText;//解锁花费金币数
    public Text levelupGoldText;//升级金币花费显示
    // Use this for initialization
    void Awake()
    {
        InitBtn();
    }

    void Start()
    {

    }

    public void InitBtn()
    {
        // The Image on the entry itself; InitRefresh swaps its sprite to show the frame style.
        icon = GameUtil.GetComponent<Image>(this.gameObject);
        icon1 = GameUtil.GetChildComponent<Image>(this.gameObject, "Icon");
        nameText = GameUtil.GetChildComponent<Text>(this.gameObject, "Name");
        levelText = GameUtil.GetChildComponent<Text>(this.gameObject, "Level");
        stateImage = GameUtil.GetChildComponent<Image>(this.gameObject, "Image");
        work = GameUtil.GetChildComponent<Image>(this.gameObject, "panel1", "Work","Image");
        panel1 = GameUtil.GetChildGameObject(this.gameObject, "panel1");
        panel2 = GameUtil.GetChildGameObject(this.gameObject, "panel2");
        panel3 = GameUtil.GetChildGameObject(this.gameObject, "panel3");
        //升级渲染
        unlockBtn = GameUtil.GetComponent<Button>(this.gameObject);
        // The whole entry acts as the button, so a click anywhere on it calls OnUnlock.
        unlockBtn.onClick.AddListener(OnUnlock);
        unlockGoldText = GameUtil.GetChildComponent<Text>(this.gameObject, "panel2","Gold");
        levelupGoldText = GameUtil.GetChildComponent<Text>(this.gameObject, "panel3", "Gold");

        //显示渲染
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(false);
    }

    //初始化按钮
    public void InitBtn(int type, int level)
    {
        this.type = type;
        this.level=level;
        // Name and unlock price always come from entry 0, whatever the level.
        this.nameText.text = UserData.characterDict[type][0].Name;
        unlockGoldText.text = "解锁 " + UserData.characterDict[type][0].Price;
        //渲染形象
        if (level > 0)
        {
            // E.g. level 3 shows the portrait from characterDict[type][2]; level 0 falls back to
            // entry 0.
            GameUtil.SetBackground(UserData.characterDict[type][level - 1].Img.ToString(), icon1, AssetType.店员图标);
        }
        else
        {
            GameUtil.SetBackground(UserData.characterDict[type][0].Img.ToString(), icon1, AssetType.店员图标);
        }
        InitRefresh();
    }

    //刷新按钮
    public void InitRefresh()
    {
        if (level > 0)
        {
            levelText.text = "Lv. " + level;
            panel1.SetActive(false);
            panel2.SetActive(false);
            panel3.SetActive(true);
            GameUtil.SetBackground("蓝底图", icon, AssetType.角色底图, AssetType.UI图集);
            //渲染花费
            if (level > 0)
            {
                // Shows the cost from the current level's entry, e.g. level 2 reads
                // characterDict[type][1].LevelUp4Gold.
                levelupGoldText.text = UserData.characterDict[type][level - 1].LevelUp4Gold.ToString();
            }
            stateImage.gameObject.SetActive(false);
        }
        else
        {
            levelText.text = "";
            panel1.SetActive(false);
            panel2.SetActive(true);
            panel3.SetActive(false);
            stateImage.gameObject.SetActive(false);
        }

        // The list is split on commas and indexed by type, e.g. "0,2,1" with type 1 yields 2, so a
        // level-2 entry of type 1 switches to panel1; fewer than type+1 parts throws
        // IndexOutOfRangeException and a non-numeric part throws FormatException.
        string[] characterArr = UserData.store.UseCharacterLevel.Split(',');
        // The level > 0 check keeps a 0 in the list from marking a locked entry as in use; this
        // block overrides the panels chosen above.
        if (int.Parse(characterArr[type]) == level && level > 0)
        {
            levelText.text = "Lv. " + level;
            panel1.SetActive(true);
            panel2.SetActive(false);
            panel3.SetActive(false);
            GameUtil.SetBackground("蓝底图带框", icon, AssetType.角色底图, AssetType.UI图集);
            stateImage.gameObject.SetActive(true);
        }
    }

    //更新loading条
    void Update()
    {
        // Skips the bar until user characters are loaded.
        if (UserData.userCharacterDict.Count == 0)
            return;

        if (UserData.userCharacterDict[type].Working)
        {
            // The float cast makes this a float division, so WorkTimer 30 over WorkTime 120 gives
            // 0.25; while Working is false the bar keeps its last value.
            work.fillAmount = (float)UserData.userCharacterDict[type].WorkTimer / UserData.userCharacterDict[type].Character.WorkTime;
        }
    }
}
