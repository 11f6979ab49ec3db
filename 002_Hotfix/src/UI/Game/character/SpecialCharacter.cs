/*
 * Moves a character along A* paths and, after a successful server purchase call, updates the
 * store's data and UI. InitCharacter sets the start and target, places the character and calls
 * Move, which queues a path to target, or to end when isEnd is set. Update walks the queued nodes
 * at 5 units per second. GuestBuy sends a guestBuy GET request with the character and store ids;
 * on a success code it calls CharacterPickItem, which gathers matching items per container,
 * refreshes the follow button, the main panel and any open shelf panel, and spawns gold at the
 * character.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Linq;
using TencentMap.CoordinateSystem;
using DG.Tweening;
using UnityEngine.UI;
using Newtonsoft.Json;
using TencentMap;
using UnityEngine.EventSystems;
using Hotfix;

public class SpecialCharacter : CharacterBase
{
    /// <summary>
    /// Waypoints still to walk; the list is created in InitCharacter, which must run before Update.
    /// </summary>
    public List<AStarNode> nodes;
    public bool bremove;
    public bool brubbish;
    /// <summary>
    /// When set, Move paths to end instead of target.
    /// </summary>
    public bool isEnd;
    public Vector3 start;
    public Vector3 target;
    public Vector3 end;
    public int rubbish;
    private void Awake()
    {

    }
    void Start()
    {
    }

    void Update()
    {
        if (nodes.Count > 0)
        {
            AStarNode node = nodes[0];
            // 5 units per second, faster than the 3 used by ShopEmployeeCharacter.
            transform.position = Vector3.MoveTowards(transform.position, node.pos, 5 * Time.deltaTime);
            // Faces right (x scale 1) while moving right and is mirrored otherwise.
            if (transform.position.x < node.pos.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            // Within 0.1 units counts as arrived, and the next node becomes current.
            if (Vector3.Distance(transform.position, node.pos) < 0.1f)
            {
                nodes.RemoveAt(0);
            }
        }
    }

    public void InitCharacter(Character data, Vector3 startPos, Vector3 targetPos)
    {
        nodes = new List<AStarNode>();
        start = startPos;
        target = targetPos;
        transform.position = start;
        Move();
    }

    public void Move()
    {
        // Any exception from pathfinding is swallowed, so the queued nodes stay as they were.
        try
        {
            if (isEnd == true)
            {
                // Appends to any nodes already queued rather than replacing them.
                nodes.AddRange(IO.astarManager.AStarFindPath(transform.position, end));
            }
            else
            {
                nodes.AddRange(IO.astarManager.AStarFindPath(transform.position, target));
            }
        }
        catch (Exception)
        {

        }
    }
    public void CharacterPickItem()
    {
     
        Dictionary<int, UserItem> dictionary = new Dictionary<int, UserItem>();
        // Matching depends on whether data.BigType is a parent category according to
        // GameUtil.IsParent. For a parent type it uses containers of that type and items whose
        // parent type equals it; otherwise it uses containers of the parent type and items of
        // exactly this type.
        if (GameUtil.IsParent(data.BigType))
        {
            foreach (Container container in UserData.containers.Values)
            {
                if (container.MainType == data.BigType)
                {
                    foreach (UserItem item in container.UserItems)
                    {
                        if (GameUtil.GetParentType(item.Item.MainType) == data.BigType)
                        {
                            // Keyed by container Id, so only the last matching item in each
                            // container is kept; two matches in container 7 leave just the second.
                            dictionary[container.Id] = item;
                        }
                    }
                }
            }

            Dictionary<int, UserItem> dictionaryNew = new Dictionary<int, UserItem>();
            foreach (KeyValuePair<int, UserItem> kp in dictionary)
            {
                for (int i = 0; i < kp.Value.Amount; i++)
                {
                }
            }
            foreach (var kp in dictionaryNew)
            {
                // Copies the container's array into a list, removes the item and writes a new
                // array back, because an array cannot shrink in place.
                List<UserItem> userItems = new List<UserItem>(UserData.containers[kp.Key].UserItems);
                userItems.Remove(kp.Value);
                UserData.containers[kp.Key].UserItems = userItems.ToArray();
            }
            // follow is inherited; it is refreshed together with the main panel after the stock
            // pass.
            follow.InitRefresh();
            MainPanel mainPanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
            mainPanel.InitRefresh();
            GameObject go = IO.assetManager.LoadGameObject("Gold", true, true, AssetType.Prefab);
            go.transform.localPosition = transform.position;

        }
        else
        {
            foreach (Container container in UserData.containers.Values)
            {
                if (container.MainType == GameUtil.GetParentType(data.BigType))
                {
                    foreach (UserItem item in container.UserItems)
                    {
                        if (item.Item.MainType == data.BigType)
                        {
                            dictionary[container.Id] = item;
                        }
                    }
                }
            }
            Dictionary<int, UserItem> dictionaryNew = new Dictionary<int, UserItem>();
            foreach (KeyValuePair<int, UserItem> kp in dictionary)
            {
                for (int i = 0; i < kp.Value.Amount; i++)
                {
                }
            }
            foreach (var kp in dictionaryNew)
            {
                List<UserItem> userItems = new List<UserItem>(UserData.containers[kp.Key].UserItems);
                userItems.Remove(kp.Value);
                UserData.containers[kp.Key].UserItems = userItems.ToArray();
            }
            follow.InitRefresh();
            MainPanel mainPanel = GameUtil.GetComponent<MainPanel>(IO.panelManager.GetPanelInfo(PanelType.MainPanel).container);
            mainPanel.InitRefresh();
            GameObject go = IO.assetManager.LoadGameObject("Gold", true, true, AssetType.Prefab);
            go.transform.localPosition = transform.position;
        }

        // The shelf panel is refreshed only when it is open.
        if (IO.panelManager.IsOpenPanel(PanelType.ShelfPanel))
        {
            ShelfPanel shelfPanel = GameUtil.GetComponent<ShelfPanel>(IO.panelManager.GetPanelInfo(PanelType.ShelfPanel).container);
            shelfPanel.InitRefresh();
        }
    }

    public IEnumerator GuestBuy()
    {
        // EscapeUriString escapes the whole URL but leaves reserved characters such as ?, & and =
        // as they are, so the query structure survives.
        string url = Uri.EscapeUriString(Model.Util.game + "/guestBuy?uuid=" + data.Id+"&storeId="+UserData.store.Id);
        UnityWebRequest webrequest = UnityWebRequest.Get(url);
        yield return webrequest.SendWebRequest();
        // Network and HTTP errors are only logged, and no items are picked.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            // Only the success status triggers CharacterPickItem; any other code is ignored.
            if (result.code == (int)StatusType.success)
            {
                CharacterPickItem();
            }
            else
            {
            }
        }
    }
}
