/*
 * Lists the user's characters as send buttons for a given Character. Awake caches the back button
 * and list container. InitPanel stores the character, refreshes any buttons already present, then
 * adds one CharacterSendBtn, created with mode 2, for each entry in UserData.userCharacterDict.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCustomerSendPanel : MonoBehaviour
{
    public Character data;
    public Button backbtn;
    public GameObject Content;

    void Awake()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        Content = GameUtil.GetChildGameObject(gameObject, "ScrollView", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void InitPanel(Character data)
    {
        this.data = data;
        // Runs before the loop, so only buttons left from earlier calls are refreshed; the new
        // ones are appended after them.
        InitRefresh();
        foreach (UserCharacter userCharacter in UserData.userCharacterDict.Values)
        {
            CharacterSendBtn cs=GameUtil.AddComponent<CharacterSendBtn>(Model.IO.assetManager.LoadGameObject("CharacterSendBtn", true, Content.transform, true
                , AssetType.Sprite, AssetType.Prefab));
            cs.InitBtn(userCharacter, 2);
        }
    }
    //刷新
    public void InitRefresh()
    {
        // Every child of Content must carry a CharacterSendBtn, or cs is null when its InitRefresh
        // is called.
        foreach (Transform child in Content.transform)
        {
            CharacterSendBtn cs = GameUtil.GetComponent<CharacterSendBtn>(child.gameObject);
            cs.InitRefresh();
        }
    }


    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.SpecialCustomerSendPanel);
    }
}
