using DG.Tweening;
using Map;
using Hotfix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BackpackListBtn : MonoBehaviour
{
    public int type;
    public GameObject Content;
    public Dictionary<int, BackpackItemBtn[]> backpackItemBtnDict;
    void Awake()
    {
        backpackItemBtnDict = new Dictionary<int, BackpackItemBtn[]>();
        Content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
    }
    public void InitBtn(int type)
    {
        this.type = type;
        List<BackpackItemBtn> list = new List<BackpackItemBtn>();
        for (int i = 1; i <= UserData.itemDict[UserData.store.BigType][type].Count; i++)
        {
            var btn = GameUtil.AddComponent<BackpackItemBtn>(Model.IO.assetManager.LoadGameObject("BackpackItemBtn", false, Content.transform, true, AssetType.Resources, AssetType.Prefab));
            btn.InitBtn(type, i, this);
            list.Add(btn);
        }
        backpackItemBtnDict.Add(type, list.ToArray());
    }
    void Start()
    {

    }
    void Update()
    {
    }
}
