/*
 * Sets up a store object on the map. Awake caches its sprite. InitStore stores the Store record,
 * creates a FollowStoreBtn under the GUI and binds it through InitRefresh. Only when the store has
 * a User does it then look up nine shelf sprites and nine shelf item objects by child name. When
 * systemStore is false it hides all of them. InitRefresh can be called again later to rebind the
 * button to this store.
 */
using UnityEngine;
using UnityEngine.Networking;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;
using Hotfix;

public partial class StoreModel : StoreBase, IStore
{
    /// <summary>
    /// Created in InitStore before InitRefresh, which dereferences it, so InitRefresh must not run
    /// before InitStore.
    /// </summary>
    public FollowStoreBtn follow;
    public Store data;
    /// <summary>
    /// Index i holds the child named Shelf followed by i+1, so index 0 is Shelf1; both arrays stay
    /// null when the store has no User.
    /// </summary>
    public SpriteRenderer[] Shelf;
    public GameObject[] ShelfItem;
    public SpriteRenderer sr;
    private void Awake()
    {
        sr = GameUtil.GetComponent<SpriteRenderer>(gameObject);
    }
    void Start()
    {
    }
    public void InitStore(Store data)
    {
        this.data = data;
        follow = GameUtil.AddComponent<FollowStoreBtn>(IO.assetManager.LoadGameObject("FollowStoreBtn", true, IO.gui.transform, true, AssetType.UI, AssetType.Image));
        InitRefresh();
        // A store without a User returns here with its button set up but with no shelf arrays.
        if (data.User == null)
            return;
        Shelf = new SpriteRenderer[9];
        Shelf[0] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf1");
        Shelf[1] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf2");
        Shelf[2] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf3");
        Shelf[3] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf4");
        Shelf[4] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf5");
        Shelf[5] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf6");
        Shelf[6] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf7");
        Shelf[7] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf8");
        Shelf[8] = GameUtil.GetChildComponent<SpriteRenderer>(gameObject, "Shelf9");

        ShelfItem = new GameObject[9];
        ShelfItem[0] = GameUtil.GetChildGameObject(gameObject, "Shelf1Item");
        ShelfItem[1] = GameUtil.GetChildGameObject(gameObject, "Shelf2Item");
        ShelfItem[2] = GameUtil.GetChildGameObject(gameObject, "Shelf3Item");
        ShelfItem[3] = GameUtil.GetChildGameObject(gameObject, "Shelf4Item");
        ShelfItem[4] = GameUtil.GetChildGameObject(gameObject, "Shelf5Item");
        ShelfItem[5] = GameUtil.GetChildGameObject(gameObject, "Shelf6Item");
        ShelfItem[6] = GameUtil.GetChildGameObject(gameObject, "Shelf7Item");
        ShelfItem[7] = GameUtil.GetChildGameObject(gameObject, "Shelf8Item");
        ShelfItem[8] = GameUtil.GetChildGameObject(gameObject, "Shelf9Item");
        // Stores that are not system stores start with every shelf and shelf item hidden; system
        // stores keep them as they are in the prefab.
        if (data.systemStore==false)
        {
            foreach (SpriteRenderer spriteRenderer in Shelf)
            {
                spriteRenderer.gameObject.SetActive(false);
            }
            foreach (GameObject go in ShelfItem)
            {
                go.SetActive(false);
            }
        }
    }
    public void InitRefresh()
    {
        follow.InitBtn(this);
    }
}
