/*
 * Fills Content with one item button per entry of UserData.itemDict for the store's BigType and
 * the given type, then stores those buttons as an array in backpackItemBtnDict under that type.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Hotfix;


public partial class BackpackListBtn : MonoBehaviour
{
    public void InitBtn(int type)
    {
        this.type = type;
        List<BackpackItemBtn> list = new List<BackpackItemBtn>();

        // Indexes are 1-based, so a Count of 3 gives buttons 1, 2 and 3.
        for (int i = 1; i <= UserData.itemDict[UserData.store.BigType][type].Count; i++)
        {
            BackpackItemBtn itemBtn = Hotfix.GameUtil.AddComponent<BackpackItemBtn>(
                Model.IO.assetManager.
                LoadGameObject("BackpackItemBtn", false, Content.transform, true, AssetType.Round, AssetType.Json)
            );

            itemBtn.InitBtn(type, i, this);
            list.Add(itemBtn);

        }
        backpackItemBtnDict.Add(type, list.ToArray());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
