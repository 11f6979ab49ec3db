/*
 * Sets up a shelf container object. Awake caches its sprite. InitContainer stores the Container
 * record, picks the sprite, adds a polygon collider, reads the world position of the Pos child
 * and, when an employee is assigned, spawns a ShopEmployeeCharacter there. InitRefresh builds the
 * sprite name from Img, a variant chosen by Position, and Level.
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

public class ShelfContainer : ContainerBase
{
    public SpriteRenderer spriterenderer;
    public Container data;
    public Vector3 pos;
    private void Awake()
    {
        spriterenderer = GameUtil.GetComponent<SpriteRenderer>(gameObject);
    }
    public void InitContainer(Container data)
    {
        this.data = data;
        InitRefresh();
        // The collider is added after InitRefresh, so Unity generates its shape from the sprite
        // that is already set.
        GameUtil.AddComponent<PolygonCollider2D>(gameObject);
        pos = transform.Find("Pos").position;
        // A container without an assigned UserCharacter gets no employee.
        if (data.UserCharacter != null)
        {
            UserCharacter characterData = data.UserCharacter;
            IO.playercharacterManager.CreateShopEmployeeCharacter(characterData, pos);
        }
    }
    public void InitRefresh()
    {
        // Positions 2 and 3 use variant 2, and positions 0, 1, 4 and 5 use variant 1; with Img A,
        // Position 3 and Level 2 the name is A-2-2. Any other Position leaves the sprite
        // unchanged.
        switch (data.Position)
        {
            case 0:
                GameUtil.SetBackground(data.Img + "-1-"+data.Level, spriterenderer, AssetType.Sprite);
                break;
            case 1:
                GameUtil.SetBackground(data.Img + "-1-" + data.Level, spriterenderer, AssetType.Sprite);
                break;
            case 2:
                GameUtil.SetBackground(data.Img + "-2-" + data.Level, spriterenderer, AssetType.Sprite);
                break;
            case 3:
                GameUtil.SetBackground(data.Img + "-2-" + data.Level, spriterenderer, AssetType.Sprite);
                break;
            case 4:
                GameUtil.SetBackground(data.Img + "-1-" + data.Level, spriterenderer, AssetType.Sprite);
                break;
            case 5:
                GameUtil.SetBackground(data.Img + "-1-" + data.Level, spriterenderer, AssetType.Sprite);
                break;
          
        }
       
    }


}
