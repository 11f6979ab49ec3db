/*
 * Drives an employee who serves waiting customers. Work takes the first customer from
 * MainPanel.customerList, marks it as waiting, queues an A* path to it and sets isWork. Update
 * walks that path node by node and, once the path is empty and a target is held, starts the Wait
 * coroutine once through the isEx guard. Wait pauses three seconds and, if the user has items and
 * shelves, sells a random item, shows floating text, spawns gold and adds experience. It then
 * releases the customer, resets this employee and calls Work again.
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

public class ShopEmployeeCharacter : CharacterBase
{
    /// <summary>
    /// Remaining waypoints, with index 0 as the next one; the list is created only in
    /// InitCharacter, which must run before Update.
    /// </summary>
    public List<AStarNode> nodes;
    public Vector3 start;

    /// <summary>
    /// Cached in InitCharacter; Work takes customers from this panel's shared customerList.
    /// </summary>
    MainPanel panel;
    public CustomerCharacter target;
    /// <summary>
    /// True from the moment a customer is taken until Wait finishes with it.
    /// </summary>
    public bool isWork;
    /// <summary>
    /// Keeps Wait from starting more than once per customer, because Update sees the arrival
    /// condition on every frame.
    /// </summary>
    public bool isEx;
    void Start()
    {
    }

    void Update()
    {
        if (nodes.Count > 0)
        {
            AStarNode node = nodes[0];
            // Moves at 3 world units per second, so at 60 fps the employee covers about 0.05 units
            // per frame.
            transform.position = Vector3.MoveTowards(transform.position, node.pos, 3 * Time.deltaTime);
            // Mirrors the sprite so the employee faces left (x scale -1) while the waypoint is to
            // the left.
            if (transform.position.x > node.pos.x)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            // Within 0.1 units counts as arrived; removing the node makes the next one current.
            if (Vector3.Distance(transform.position, node.pos) < 0.1f)
            {
                nodes.RemoveAt(0);
            }
        }
        if (nodes.Count <= 0 && target != null && isWork)
        {
            if (!isEx)
            {
                isEx = true;
                StartCoroutine(Wait());
            }
        }
        // Polls the queue every frame while idle, so a customer added later is picked up without
        // any other call.
        if (isWork == false)
        {
            Work();
        }
    }

    public void InitCharacter(UserCharacter data,Vector3 startPos)
    {
        userdata = data;
        nodes = new List<AStarNode>();
        start = startPos;
        // followShopBtn is inherited; this creates the on-screen follow button and binds it to
        // this employee.
        followShopBtn = GameUtil.AddComponent<FollowShopBtn>(IO.assetManager.LoadGameObject("FollowShopBtn", true, IO.gui.transform, true, AssetType.UI, AssetType.Image));
        followShopBtn.InitBtn(this);
        transform.position = start;
        panel = IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
        Work();
    }
    public void Work()
    {

        // With an empty queue nothing happens and isWork stays false, so Update keeps retrying.
        if (panel.customerList.Count>0)
        {
            target = panel.customerList[0];
            target.isWait = true;
            // The path is appended, not replaced, and is computed from the positions at the moment
            // the customer is taken.
            nodes.AddRange(IO.astarManager.AStarFindPath(transform.position, target.transform.position));
            // The customer is removed from the shared list, so the next Work call, from this or
            // another employee using the same panel, takes a different customer.
            panel.customerList.RemoveAt(0);
            isWork = true;
        }
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        // A sale happens only when the user owns at least one item and has at least one shelf;
        // otherwise the customer is released without buying.
        if (UserData.userItemDict.Values.Count>0&& UserData.shelfDict.Values.Count>0)
        {
            Text customerText = createText();
            customerText.text = "交易成功~";
            customerText.transform.SetParent(IO.gui.transform);
            // Converts the world position to screen space and then into the GUI rect's local space
            // with a null camera; the text is moved 100 up and 100 right only if the conversion
            // succeeds.
            Vector2 pos = Camera.main.WorldToScreenPoint(transform.position);
            bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(IO.gui.transform as RectTransform, pos, null, out pos);
            if (isRect)
            {
                pos.x += 100;
                pos.y += 100;
                customerText.rectTransform.localPosition = pos;
            }
            // Floats the text 100 units up over one second with an OutQuart ease, then destroys
            // it.
            DOTween.To(() => customerText.rectTransform.anchoredPosition, x => customerText.rectTransform.anchoredPosition = x, new Vector2(customerText.rectTransform.anchoredPosition.x, customerText.rectTransform.anchoredPosition.y + 100), 1).SetEase(Ease.OutQuart).OnComplete(() =>
            {
                GameUtil.SafeDestroy(customerText.gameObject);
            });
            // Picks an item uniformly at random; the int overload of Random.Range excludes its
            // upper bound, so with 4 items the index runs from 0 to 3.
            UserItem userItem = UserData.userItemDict.Values.ToList()[UnityEngine.Random.Range(0, UserData.userItemDict.Values.Count)];
            userItem.Amount--;
            // An item whose amount reaches zero is removed from the dictionary under its Id.
            if (userItem.Amount <= 0)
            {
                UserData.userItemDict.Remove(userItem.Id);
            }
            target.BuyItem();
            //奖励EXP
            GameObject goldObject = IO.assetManager.LoadGameObject("Gold", false, true, AssetType.Prefab);
            goldObject.transform.position = target.transform.position;
            Gold gold = goldObject.AddComponent<Gold>();
            // The spawned gold carries the sold item's sale price.
            gold.gold = userItem.Item.SalePrice;
            UserData.user.Exp += userItem.Item.EXP;
            // Level is 1-based: level L needs explistList[L-1].Exp. With thresholds [100, 250,
            // 400] at level 2, reaching 250 raises the level to 3 and sets Exp to 0, discarding
            // any excess. Once Level equals the list's count, no further level-up occurs.
            if (UserData.user.Level < UserData.explistList.Count && UserData.user.Exp >= UserData.explistList[UserData.user.Level-1].Exp)
            {
                UserData.user.Level++;
                UserData.user.Exp = 0;
                IO.tips2Manager.CreateTips2("等级提升了");
            }
            IO.tipsManager.CreateTips("+"+ userItem.Item.EXP);
            IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().InitRefresh();
        }
        // Runs whether or not a sale happened: it frees this employee, then resets the customer's
        // path, step and wait timer and releases it from waiting.
        isWork = false;
        isEx = false;
        target.nodes.Clear();
        target.curstep = target.maxstep-1;
        target.waitTimer = target.waitTime;
        target.isWait = false;
        target = null;
        // Tries to take the next queued customer straight away.
        Work();
    }

    /// <summary>
    /// Builds a parentless green Arial Text, 300x50 at size 28, with an Outline; the caller parents
    /// it under the GUI.
    /// </summary>
    private Text createText()
    {
        GameObject textObject = new GameObject(string.Empty, typeof(Outline));
        Text text = textObject.AddComponent<Text>();
        text.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        text.rectTransform.sizeDelta = new Vector2(300f, 50f);
        text.fontSize = 28;
        text.color = Color.green;
        return text;
    }
}
