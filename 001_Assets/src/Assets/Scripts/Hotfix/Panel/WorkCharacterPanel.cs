using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Model;

public class WorkCharacterPanel : MonoBehaviour
{
    public int type, level;
    public CharacterItemBtn btn;
    public Text nameText;
    public Image icon, work;
    public Button backBtn;

    private void Awake()
    {
        icon = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Icon", "Image");
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        backBtn.onClick.AddListener(OnHidePanel);
        nameText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Text");
        work = GameUtil.GetChildComponent<Image>(gameObject, "BG", "Work", "Image");
    }
    void Update()
    {
        if (UserData.userCharacterDict.Count == 0)
        {
            return;
        }
        if (UserData.userCharacterDict[type].Working)
        {
            work.fillAmount = (float)UserData.userCharacterDict[type].WorkTimer / (float)((Character)UserData.userCharacterDict[type].Character).WorkTime;
        }
    }
    public void InitPanel(int type, int level, CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        GameUtil.SetBackground(UserData.characterDict[type][level - 1].Img.ToString(), icon, AssetType.CHARACTER);
        nameText.text = UserData.characterDict[type][level - 1].Name;
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.WorkPersonPanel);
    }
}
