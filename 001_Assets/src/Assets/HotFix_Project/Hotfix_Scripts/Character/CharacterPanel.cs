/*
 * On Start, creates character buttons under Content, giving each its index and an unlock level
 * from the store's comma-separated UnlockCharacterLevel. Nothing is built without a store.
 */
using Model;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;

public partial class CharacterPanel : MonoBehaviour
{

    void Start()
    {
        if (UserData.store == null)
        {
            return;
        }
        string[] unlockLevels = UserData.store.UnlockCharacterLevel.Split(',');
        // Only index 0 is built, so just the first listed level is parsed.
        for (int i = 0; i < 1; i++)
        {
            Hotfix.GameUtil.AddComponent<CharacterItemBtn>(
                Model.IO.assetManager.LoadGameObject("CharacterItemBtn", false,Content.transform, true, AssetType.Round, AssetType.Json)
            ).
                InitBtn(i,int.Parse(unlockLevels[i]));
        }
    }
}
