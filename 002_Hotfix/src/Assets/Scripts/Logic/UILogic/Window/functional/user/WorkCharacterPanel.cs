/*
 * Shows an owned character at a given level. InitPanel records type, level and the calling button,
 * then loads the head image and name from characterDict[type][level-1], so level is 1-based and
 * must be at least 1. Awake binds the widgets first, and the mask button closes the panel.
 */
using Hotfix;
using static Hotfix.IO;
using static Model.IO;
using Model;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;

public partial class WorkCharacterPanel : MonoBehaviour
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
    public void InitPanel(int type,int level,CharacterItemBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        GameUtil.SetBackground(UserData.characterDict[type][level - 1].Img.ToString(), icon, AssetType.PlayerHead);
        nameText.text = UserData.characterDict[type][level - 1].Name;
    }
    public void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.WorkCharacterPanel);
    }
}
