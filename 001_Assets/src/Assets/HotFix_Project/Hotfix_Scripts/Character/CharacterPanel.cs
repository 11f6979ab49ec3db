using MELNOTIX.FWW.Tools;
using Model;
using System;
using Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;
using Hotfix.CharacterPanel;
using Hotfix.MainPanel;

public class CharacterPanel : MonoBehaviour
{
    public Button backBtn;
    public GameObject Content;

    void Awake()
    {
        backBtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        Content = Hotfix.GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn.onClick.AddListener(OnHidePanel);
    }

    void Start()
    {
        if (UserData.store == null)
        {
            return;
        }
        string[] s = UserData.store.UnlockCharacterLevel.Split(',');
        for (int i = 0; i < 1; i++)
        {
            Hotfix.GameUtil.AddComponent<CharacterItemBtn>(
                Model.IO.assetManager.LoadGameObject("CharacterItemBtn", false,Content.transform, true, AssetType.Round, AssetType.Json)
            ).
                InitBtn(i,int.Parse(s[i]));
        }
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.CharacterPanel);
    }
}
