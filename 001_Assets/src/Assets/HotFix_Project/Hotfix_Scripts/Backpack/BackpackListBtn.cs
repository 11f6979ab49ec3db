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
        List<BackpackItemBtn> b = new List<BackpackItemBtn>();

        for (int i = 1; i <= UserData.itemDict[UserData.store.BigType][type].Count; i++)
        {
            BackpackItemBtn c = Hotfix.GameUtil.AddComponent<BackpackItemBtn>(
                Model.IO.assetManager.
                LoadGameObject("BackpackItemBtn", false, Content.transform, true, AssetType.Round, AssetType.Json)
            );

            c.InitBtn(type, i, this);
            b.Add(c);

        }
        backpackItemBtnDict.Add(type, b.ToArray());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
