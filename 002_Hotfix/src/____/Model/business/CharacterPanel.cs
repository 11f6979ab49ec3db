using DG.Tweening;
using Map;
using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CharacterPanel : MonoBehaviour
{
    public Button backBtn;
    public GameObject Content;
    void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn.onClick.AddListener(OnHidePanel);
    }
    void Start()
    {
        if (UserData.store == null) return;
        string[] Level = UserData.store.UnlockCharacterLevel.Split(',');
        for (int i = 0; i < 1; i++)
        {
            var type = GameUtil.AddComponent<CharacterItemBtn>(Model.IO.assetManager.LoadGameObject("CharacterItemBtn", false, Content.transform, true, AssetType.Resources, AssetType.Prefab));
            type.InitBtn(i, int.Parse(Level[i]));
        }
    }
  
    public void OnHidePanel()
    {   
        IO.panelManager.ClearPanel(PanelType.BuyCharacter);
    }
}
