using Hotfix;
using Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Hotfix.IO;
public class CharacterItemBtn : MonoBehaviour
{
    public int type;
    public int level;
    public Image icon;
    public Image icon1;
    public Text nameText;
    public Text levelText;
    public Image stateImage;
    public Button unlockBtn;
    public Image work;
    public GameObject  panel1;
    public GameObject panel2;
    public GameObject panel3;
    public Text unlockGoldText;
    public Text levelupGoldText;
    void Awake()
    {
        InitBtn();
        

    }
    void Start()
    {

    }
    public void InitBtn()
    {
        icon = GameUtil.GetComponent<Image>(gameObject);
        icon1= GameUtil.GetChildComponent<Image>(gameObject,"Icon");
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "Name");
        levelText = GameUtil.GetChildComponent<Text>(gameObject, "Level");
        stateImage = GameUtil.GetChildComponent<Image>(gameObject, "Image");
        work = GameUtil.GetChildComponent<Image>(gameObject, "panel1","Work","Image");
        panel1= GameUtil.GetChildGameObject(gameObject, "panel1");
        panel2 = GameUtil.GetChildGameObject(gameObject, "panel2");
        panel3 = GameUtil.GetChildGameObject(gameObject, "panel3");
        unlockBtn = GameUtil.GetComponent<Button>(gameObject);

        unlockBtn.onClick.AddListener(OnUnlock);
        unlockGoldText = GameUtil.GetChildComponent<Text>(gameObject, "panel2","Gold");
        levelupGoldText = GameUtil.GetChildComponent<Text>(gameObject, "panel3", "Gold");
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel3.SetActive(false);
    }
    public void InitBtn(int type,int level)
    {
        this.type = type;
        this.level = level;
        nameText.text = UserData.characterDict[type][0].Name;
        unlockGoldText.text = "解锁 "+UserData.characterDict[type][0].Price.ToString();
        if (level > 0)
        {
            GameUtil.SetBackground(UserData.characterDict[type][level-1].Img.ToString(), icon1, AssetType.Character);
        }
        else
        {
            GameUtil.SetBackground(UserData.characterDict[type][0].Img.ToString(), icon1, AssetType.Character);
        }
        InitRefresh();
    }
    public void InitRefresh()
    {
        if (level > 0)
        {
            levelText.text = "Lv. " + level;
            panel1.SetActive(false);
            panel2.SetActive(false);
            panel3.SetActive(true);
            GameUtil.SetBackground("蓝底图", icon, AssetType.Sprite, AssetType.UI);
            levelupGoldText.text = UserData.characterDict[type][level-1].LevelUp4Gold.ToString();
            ((Component)stateImage).gameObject.SetActive(false);
        }
        else
        {
            levelText.text = "";
            panel1.SetActive(false);
            panel2.SetActive(true);
            panel3.SetActive(false);
            ((Component)stateImage).gameObject.SetActive(false);
        }
        if (int.Parse(UserData.store.UseCharacterLevel.Split(',')[type]) == level&&level>0)
        {
            levelText.text = "Lv. " + level;
            panel1.SetActive(true);
            panel2.SetActive(false);
            panel3.SetActive(false);
            GameUtil.SetBackground("蓝底图带框", icon, AssetType.Sprite, AssetType.UI);
            ((Component)stateImage).gameObject.SetActive(true);
        }
    }
    private void Update()
    {
        if (UserData.userCharacterDict.Count == 0)
        {
            return;
        }
        if (UserData.userCharacterDict[type].Working)
        {
            work.fillAmount= (float)UserData.userCharacterDict[type].WorkTimer / (float)UserData.userCharacterDict[type].Character.WorkTime;
        }
    }
    public void OnUnlock()
    {
        if (int.Parse(UserData.store.UseCharacterLevel.Split(',')[type]) == level && level > 0)
        {
            var result = panelManager.OpenPanel(PanelType.WorkCharacterPanel);
            result.container.GetComponent<WorkCharacterPanel>().InitPanel(type, level, this);
        }
        else
        {
            if (level > 0)
            {
                var result = panelManager.OpenPanel(PanelType.PayCharacterPanel);
                result.container.GetComponent<PayCharacterPanel>().InitPanel(type, level, this);
            }
            else
            {
                var result = panelManager.OpenPanel(PanelType.UnLockCharacterPanel);
                result.container.GetComponent<UnLockCharacterPanel>().InitPanel(type, level, this);
            }
        }
    }
}
