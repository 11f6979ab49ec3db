/*
 * Represents one item slot, identified by main type and level, in the current store's item tree,
 * and routes clicks to the buy, sell or unlock panel. Awake caches the children and hooks the
 * click. InitBtn(type, level, btn) then sets the name and icon and calls InitRefresh. Slot state
 * comes from two comma-separated strings on UserData.store, indexed by type: UnlockItemLevel holds
 * the highest unlocked level and UseItemLevel holds the level in use.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class BackpackItemBtn : MonoBehaviour
{
    public int type;
    public int level;
    public BackpackListBtn btn;
    public Image icon;
    public Image icon1;
    public Text nameText;
    public Text amountText;
    public Text panel1Text;
    public Image stateImage;
    public Image panel2Image;
    public Text panel2Text;
    public Button unLockBtn;
    public GameObject panel1;
    public GameObject panel2;
    void Awake()
    {
        InitBtn();

    }
    /// <summary>
    /// This overload only wires components. The slot stays blank until the three-argument overload
    /// runs.
    /// </summary>
    public void InitBtn()
    {

        icon = GameUtil.GetComponent<Image>(gameObject);
        icon1 = GameUtil.GetChildComponent<Image>(gameObject, "Image");
        nameText= GameUtil.GetChildComponent<Text> (gameObject, "Text");
        // amountText and panel1Text point at the same child text.
        amountText= GameUtil.GetChildComponent<Text> (gameObject, "panel1","Text");
        panel1 = GameUtil.GetChildGameObject(gameObject, "panel1");
        panel2 = GameUtil.GetChildGameObject(gameObject, "panel2");
        panel1.SetActive(false);
        panel2.SetActive(false);
        panel1Text = GameUtil.GetChildComponent<Text>(gameObject, "panel1","Text");
        panel2Image = GameUtil.GetChildComponent<Image>(gameObject, "panel2", "Image");
        panel2Text = GameUtil.GetChildComponent<Text>(gameObject, "panel2", "Text");
        stateImage = GameUtil.GetChildComponent<Image>(gameObject, "stateImage");
        unLockBtn= GameUtil.GetComponent<Button>(gameObject);
        unLockBtn.onClick.AddListener(OnUnlock);
 }
    public void InitBtn(int type,int level,BackpackListBtn btn)
    {
        this.type = type;
        this.level = level;
        this.btn = btn;
        // itemDict is indexed by store big type, then main type, then level minus one, so level is
        // 1-based and level 1 reads index 0.
        nameText.text = UserData.itemDict[UserData.store.BigType][type][level - 1].Name;
        InitRefresh();
        GameUtil.SetBackground(
             UserData.itemDict[UserData.store.BigType][type][level - 1].BigType+ "/" 
            + UserData.itemDict[UserData.store.BigType][type][level - 1].Img,
            icon1, AssetType.AssetBundle);
    }
    public void InitRefresh()
    {
        var store = UserData.store;
        string[] unlockLevels = store.UnlockItemLevel.Split(',');
        // A slot is unlocked when its type's unlocked level is at least this level. With
        // UnlockItemLevel "3,1,2", type 0 unlocks levels 1 to 3, while type 1 unlocks only level
        // 1.
        if (int.Parse(unlockLevels[type]) >= level)
        {
            GetComponent<Image>().color = Color.white;
            panel1.SetActive(true);
            panel2.SetActive(false);
            GameUtil.SetBackground(
          "蓝底图",
          icon, AssetType.AssetBundle, AssetType.Resources);
            stateImage.gameObject.SetActive(false);
            panel2Text.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            GetComponent<Image>().color = new Color(150 / 255f, 150 / 255f, 150 / 255f);
            panel1.SetActive(false);
            panel2.SetActive(true);
            stateImage.gameObject.SetActive(false);
            panel2Text.alignment = TextAnchor.MiddleCenter;
        }
        string[] useLevels = store.UseItemLevel.Split(',');
        // The in-use level overrides the unlocked look with the framed background and the state
        // marker.
        if (int.Parse(useLevels[type]) == level)
        {
            panel1.SetActive(true);
            panel2.SetActive(false);
            GameUtil.SetBackground(
       "蓝底图带框",
       icon, AssetType.AssetBundle, AssetType.Resources);
            stateImage.gameObject.SetActive(true);
            panel2Text.alignment = TextAnchor.MiddleRight;
        }
        // A matching owned item restores the white tint, even on a locked slot, and shows its
        // amount. When none is owned, the count reads 0.
        foreach (UserItem item in UserData.userItemDict.Values)
        {
            if (item.Item.MainType == type && item.Item.Level == level)
            {
                GetComponent<Image>().color = Color.white;
                amountText.text = "数量: " + item.Amount.ToString() + "个";
                return;
            }
        }
        amountText.text = "数量: " + 0 + "个";

    }
    /// <summary>
    /// Click routing follows the same order as InitRefresh. The in-use level opens BuyPanel,
    /// another unlocked level opens SellingPanel, and a locked level opens UnLockItemPanel, which
    /// receives this slot instead of the list button.
    /// </summary>
    public void OnUnlock()
    {
        var store = UserData.store;
        string[] useLevels = store.UseItemLevel.Split(',');
        if (int.Parse(useLevels[type]) == level)
        {
            var panel = GameUtil.GetComponent<BuyPanel>(IO.panelManager.OpenPanel(PanelType.BuyPanel).container);
            panel.InitPanel(type,level,btn);
        }
        else
        {
            string[] unlockLevels = store.UnlockItemLevel.Split(',');
            if (int.Parse(unlockLevels[type]) >= level)
            {
                var panel = GameUtil.GetComponent<SellingPanel>(IO.panelManager.OpenPanel(PanelType.SellingPanel).container);
                panel.InitPanel(type, level, btn);
            }
            else
            {
                var panel = GameUtil.GetComponent<UnLockItemPanel>(IO.panelManager.OpenPanel(PanelType.UnLockItemPanel).container);
                panel.InitPanel(type, level, this);
            }
        }
    }
}
