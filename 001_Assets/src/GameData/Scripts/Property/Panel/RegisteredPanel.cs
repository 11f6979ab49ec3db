/*
 * Signs a player in against the game server and, on success, downloads the game catalogue before
 * choosing the next panel. Login posts the credentials and then runs Items, Shelfs, Characters,
 * Customers and Explist one after another. Each is yielded, so each waits for the previous one to
 * finish. Each loader fetches one path under Util.game, unwraps a JsonResult whose code must equal
 * StatusType.success, and writes its results into a static collection on UserData, which is the
 * only state these methods share. The loaders return nothing to Login, so Login asks
 * UserData.CatalogueLoaded() after all five have run, and only then stores the account. A user
 * with an empty Nick is sent to CreateUserPanel; anyone else goes through LoadPanel with MapPanel
 * queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Hotfix;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Model;

public partial class RegisteredPanel : MonoBehaviour
{

    #region 登录
    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public IEnumerator Login(string username, string password)
    {
        // Runs as a coroutine, so it must be started with StartCoroutine on this MonoBehaviour and
        // it spreads over several frames. The username and password go into a WWWForm. Because the
        // form has no binary fields, UnityWebRequest.Post sends it as a URL-encoded body rather
        // than in the query string.
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        // EscapeUriString percent-encodes characters that are not allowed in a URI, such as
        // spaces, and leaves reserved ones like '/' and ':' untouched. Whatever is in Util.game
        // therefore passes through with its path separators intact, followed by "/login".
        string url = Uri.EscapeUriString(Util.game + "/login");
        UnityWebRequest webrequest = UnityWebRequest.Post(url, form);

        // Yielding the send operation suspends the coroutine until the request completes. Every
        // check below reads a finished request.
        yield return webrequest.SendWebRequest();
        // A transport failure or an HTTP error status only writes webrequest.error to the Unity
        // log. No tips window is shown, none of the catalogue loads start, and UserData is left
        // unchanged.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            // The response body is parsed as a JsonResult envelope. Its code decides success and
            // its info carries either the payload or, on failure, the text shown to the user in
            // the else branch.
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // Each yield return StartCoroutine waits for that loader to finish completely, so
                // the five requests run strictly in sequence, never in parallel. Their order does
                // not feed data between them, because each one writes to its own UserData
                // collection.
                yield return StartCoroutine(Items());
                yield return StartCoroutine(Shelfs());
                yield return StartCoroutine(Characters());
                yield return StartCoroutine(Customers());
                yield return StartCoroutine(Explist());
                // The loaders swallow their own errors, so a failed download here leaves a
                // UserData collection unfilled without stopping the chain. This single check is
                // where such a failure becomes visible. On failure a tips window (title and
                // message reading login failed / game data read failed) is shown and the coroutine
                // ends before any account data is stored.
                if (!UserData.CatalogueLoaded())
                {
                    Model.IO.tipswindowManager.CreateTipsWindow("登录失败", "游戏数据读取失败", "确认", "取消", null);
                    yield break;
                }
                // The account and password are written only after both the server accepted the
                // login and the catalogue check passed. A rejected or half-loaded login therefore
                // leaves the previous UserData.account and UserData.password as they were.
                UserData.account = username;
                UserData.password = password;
                // json.info is turned back into JSON text with ToString and parsed a second time
                // into a User. The same info that held the success payload is reused here as the
                // user record.
                UserData.user = JsonConvert.DeserializeObject<User>(json.info.ToString());
                // An empty or missing Nick routes the player to CreateUserPanel instead of the
                // map. In this branch RegisteredPanel clears itself directly through OnHidePanel,
                // and SaveUserData is not called.
                if (string.IsNullOrEmpty(UserData.user.Nick))
                {
                    // CreateUserPanel is opened before this panel is cleared. The coroutine is
                    // already past its last yield, so it finishes in the same frame as these two
                    // calls.
                    Hotfix.IO.panelManager.OpenPanel(PanelType.CreateUserPanel);
                    OnHidePanel();
                }
                else
                {
                    // For a user who already has a Nick, SaveUserData is called with the key
                    // "user" first. Then LoadData is filled: loadid set to 2, MapPanel added to
                    // open, RegisteredPanel added to clear, bloadpanel set true. LoadPanel is
                    // opened only after all of these are set. Unlike the new-user branch,
                    // RegisteredPanel is not cleared directly here; it is only listed in
                    // LoadData.clear.
                    Hotfix.IO.gamedataManager.SaveUserData("user");
                    LoadData.loadid = 2;
                    LoadData.open.Add(PanelType.MapPanel);
                    LoadData.clear.Add(PanelType.RegisteredPanel);
                    LoadData.bloadpanel = true;
                    Hotfix.IO.panelManager.OpenPanel(PanelType.LoadPanel);
                }
            }
            else
            {
                // A non-success code shows json.info as the message of the failure window. This
                // happens before any catalogue request, so a rejected login costs a single
                // request.
                Model.IO.tipswindowManager.CreateTipsWindow("登录失败", json.info.ToString(), "确认", "取消", null);
            }
        }
    }

    /// <summary>
    /// 获取物品信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Items()
    {
        // Downloads every item and files it into UserData.itemDict as a two-level lookup: the
        // outer key is BigType 1 to 6, the inner key is MainType 0 to 8. A network error or a
        // non-success code only logs or does nothing, and itemDict stays without these keys.
        string url = Uri.EscapeUriString(Util.game + "/items");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // The item array comes from re-serialising json.info to text and parsing it again.
                // The envelope is read loosely and only this step applies the Item shape.
                Item[] items = JsonConvert.DeserializeObject<Item[]>(json.info.ToString());
                // All nine lists (keys 0 to 8) are created for every one of the six dictionaries
                // before any item is sorted. As a result, itemDict[b][m] exists for every b in
                // 1..6 and m in 0..8 even when no item has that pair, and callers get an empty
                // list rather than a missing key.
                Dictionary<int, List<Item>> breaddic = new Dictionary<int, List<Item>>();
                breaddic.Add(0, new List<Item>());
                breaddic.Add(1, new List<Item>());
                breaddic.Add(2, new List<Item>());
                breaddic.Add(3, new List<Item>());
                breaddic.Add(4, new List<Item>());
                breaddic.Add(5, new List<Item>());
                breaddic.Add(6, new List<Item>());
                breaddic.Add(7, new List<Item>());
                breaddic.Add(8, new List<Item>());
                Dictionary<int, List<Item>> wrapdic = new Dictionary<int, List<Item>>();
                wrapdic.Add(0, new List<Item>());
                wrapdic.Add(1, new List<Item>());
                wrapdic.Add(2, new List<Item>());
                wrapdic.Add(3, new List<Item>());
                wrapdic.Add(4, new List<Item>());
                wrapdic.Add(5, new List<Item>());
                wrapdic.Add(6, new List<Item>());
                wrapdic.Add(7, new List<Item>());
                wrapdic.Add(8, new List<Item>());
                Dictionary<int, List<Item>> furnituredic = new Dictionary<int, List<Item>>();
                furnituredic.Add(0, new List<Item>());
                furnituredic.Add(1, new List<Item>());
                furnituredic.Add(2, new List<Item>());
                furnituredic.Add(3, new List<Item>());
                furnituredic.Add(4, new List<Item>());
                furnituredic.Add(5, new List<Item>());
                furnituredic.Add(6, new List<Item>());
                furnituredic.Add(7, new List<Item>());
                furnituredic.Add(8, new List<Item>());
                Dictionary<int, List<Item>> clothesdic = new Dictionary<int, List<Item>>();
                clothesdic.Add(0, new List<Item>());
                clothesdic.Add(1, new List<Item>());
                clothesdic.Add(2, new List<Item>());
                clothesdic.Add(3, new List<Item>());
                clothesdic.Add(4, new List<Item>());
                clothesdic.Add(5, new List<Item>());
                clothesdic.Add(6, new List<Item>());
                clothesdic.Add(7, new List<Item>());
                clothesdic.Add(8, new List<Item>());
                Dictionary<int, List<Item>> hairdic = new Dictionary<int, List<Item>>();
                hairdic.Add(0, new List<Item>());
                hairdic.Add(1, new List<Item>());
                hairdic.Add(2, new List<Item>());
                hairdic.Add(3, new List<Item>());
                hairdic.Add(4, new List<Item>());
                hairdic.Add(5, new List<Item>());
                hairdic.Add(6, new List<Item>());
                hairdic.Add(7, new List<Item>());
                hairdic.Add(8, new List<Item>());
                Dictionary<int, List<Item>> otherdic = new Dictionary<int, List<Item>>();
                otherdic.Add(0, new List<Item>());
                otherdic.Add(1, new List<Item>());
                otherdic.Add(2, new List<Item>());
                otherdic.Add(3, new List<Item>());
                otherdic.Add(4, new List<Item>());
                otherdic.Add(5, new List<Item>());
                otherdic.Add(6, new List<Item>());
                otherdic.Add(7, new List<Item>());
                otherdic.Add(8, new List<Item>());
                // Sorting is a plain two-key bucket. For example, an item with BigType 3 and
                // MainType 5 goes to furnituredic[5] and is later reached as itemDict[3][5]. Items
                // keep the order they had in the server array within each bucket.
                foreach (Item item in items)
                {
                    // The outer switch has no default. A BigType of 0, 7 or any other value
                    // outside 1..6 matches no case, and the item is left out of itemDict entirely.
                    switch (item.BigType)
                    {
                        // Each inner switch maps MainType n straight to list n. Its default drops
                        // a MainType outside 0..8, so an item with BigType 1 and MainType 9 is
                        // discarded rather than added.
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    breaddic[0].Add(item);
                                    break;
                                case 1:
                                    breaddic[1].Add(item);
                                    break;
                                case 2:
                                    breaddic[2].Add(item);
                                    break;
                                case 3:
                                    breaddic[3].Add(item);
                                    break;
                                case 4:
                                    breaddic[4].Add(item);
                                    break;
                                case 5:
                                    breaddic[5].Add(item);
                                    break;
                                case 6:
                                    breaddic[6].Add(item);
                                    break;
                                case 7:
                                    breaddic[7].Add(item);
                                    break;
                                case 8:
                                    breaddic[8].Add(item);
                                    break;
                                // The empty default here, and in the five matching switches below,
                                // discards the item without logging. Out-of-range items disappear
                                // silently.
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    wrapdic[0].Add(item);
                                    break;
                                case 1:
                                    wrapdic[1].Add(item);
                                    break;
                                case 2:
                                    wrapdic[2].Add(item);
                                    break;
                                case 3:
                                    wrapdic[3].Add(item);
                                    break;
                                case 4:
                                    wrapdic[4].Add(item);
                                    break;
                                case 5:
                                    wrapdic[5].Add(item);
                                    break;
                                case 6:
                                    wrapdic[6].Add(item);
                                    break;
                                case 7:
                                    wrapdic[7].Add(item);
                                    break;
                                case 8:
                                    wrapdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    furnituredic[0].Add(item);
                                    break;
                                case 1:
                                    furnituredic[1].Add(item);
                                    break;
                                case 2:
                                    furnituredic[2].Add(item);
                                    break;
                                case 3:
                                    furnituredic[3].Add(item);
                                    break;
                                case 4:
                                    furnituredic[4].Add(item);
                                    break;
                                case 5:
                                    furnituredic[5].Add(item);
                                    break;
                                case 6:
                                    furnituredic[6].Add(item);
                                    break;
                                case 7:
                                    furnituredic[7].Add(item);
                                    break;
                                case 8:
                                    furnituredic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    clothesdic[0].Add(item);
                                    break;
                                case 1:
                                    clothesdic[1].Add(item);
                                    break;
                                case 2:
                                    clothesdic[2].Add(item);
                                    break;
                                case 3:
                                    clothesdic[3].Add(item);
                                    break;
                                case 4:
                                    clothesdic[4].Add(item);
                                    break;
                                case 5:
                                    clothesdic[5].Add(item);
                                    break;
                                case 6:
                                    clothesdic[6].Add(item);
                                    break;
                                case 7:
                                    clothesdic[7].Add(item);
                                    break;
                                case 8:
                                    clothesdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    hairdic[0].Add(item);
                                    break;
                                case 1:
                                    hairdic[1].Add(item);
                                    break;
                                case 2:
                                    hairdic[2].Add(item);
                                    break;
                                case 3:
                                    hairdic[3].Add(item);
                                    break;
                                case 4:
                                    hairdic[4].Add(item);
                                    break;
                                case 5:
                                    hairdic[5].Add(item);
                                    break;
                                case 6:
                                    hairdic[6].Add(item);
                                    break;
                                case 7:
                                    hairdic[7].Add(item);
                                    break;
                                case 8:
                                    hairdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    otherdic[0].Add(item);
                                    break;
                                case 1:
                                    otherdic[1].Add(item);
                                    break;
                                case 2:
                                    otherdic[2].Add(item);
                                    break;
                                case 3:
                                    otherdic[3].Add(item);
                                    break;
                                case 4:
                                    otherdic[4].Add(item);
                                    break;
                                case 5:
                                    otherdic[5].Add(item);
                                    break;
                                case 6:
                                    otherdic[6].Add(item);
                                    break;
                                case 7:
                                    otherdic[7].Add(item);
                                    break;
                                case 8:
                                    otherdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
                // Dictionary.Add throws if the key already exists, so itemDict must not hold keys
                // 1 to 6 when this runs. Running Items a second time against the same
                // UserData.itemDict would throw at the first Add and end the coroutine there,
                // leaving the earlier entries in place.
                UserData.itemDict.Add(1, breaddic);
                UserData.itemDict.Add(2, wrapdic);
                UserData.itemDict.Add(3, furnituredic);
                UserData.itemDict.Add(4, clothesdic);
                UserData.itemDict.Add(5, hairdic);
                UserData.itemDict.Add(6, otherdic);
            }
        }
    }

    /// <summary>
    /// 获取货架信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Shelfs()
    {
        // Builds UserData.shelfDict the same way Items builds itemDict. The outer key is BigType 1
        // to 6, the inner key is MainType 0 to 8, and failures only log or skip.
        string url = Uri.EscapeUriString(Util.game + "/shelfs");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // Shelf records come from json.info parsed a second time, as in Items. A payload
                // that does not fit Shelf[] makes JsonConvert throw, which ends this coroutine,
                // while Login continues with the next loader.
                Shelf[] shelfs = JsonConvert.DeserializeObject<Shelf[]>(json.info.ToString());
                // As with items, every BigType dictionary gets all nine MainType lists up front.
                // Any shelfDict[b][m] with b in 1..6 and m in 0..8 is therefore present, possibly
                // empty, after a successful load.
                Dictionary<int, List<Shelf>> breaddic = new Dictionary<int, List<Shelf>>();
                breaddic.Add(0, new List<Shelf>());
                breaddic.Add(1, new List<Shelf>());
                breaddic.Add(2, new List<Shelf>());
                breaddic.Add(3, new List<Shelf>());
                breaddic.Add(4, new List<Shelf>());
                breaddic.Add(5, new List<Shelf>());
                breaddic.Add(6, new List<Shelf>());
                breaddic.Add(7, new List<Shelf>());
                breaddic.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> wrapdic = new Dictionary<int, List<Shelf>>();
                wrapdic.Add(0, new List<Shelf>());
                wrapdic.Add(1, new List<Shelf>());
                wrapdic.Add(2, new List<Shelf>());
                wrapdic.Add(3, new List<Shelf>());
                wrapdic.Add(4, new List<Shelf>());
                wrapdic.Add(5, new List<Shelf>());
                wrapdic.Add(6, new List<Shelf>());
                wrapdic.Add(7, new List<Shelf>());
                wrapdic.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> furnituredic = new Dictionary<int, List<Shelf>>();
                furnituredic.Add(0, new List<Shelf>());
                furnituredic.Add(1, new List<Shelf>());
                furnituredic.Add(2, new List<Shelf>());
                furnituredic.Add(3, new List<Shelf>());
                furnituredic.Add(4, new List<Shelf>());
                furnituredic.Add(5, new List<Shelf>());
                furnituredic.Add(6, new List<Shelf>());
                furnituredic.Add(7, new List<Shelf>());
                furnituredic.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> clothesdic = new Dictionary<int, List<Shelf>>();
                clothesdic.Add(0, new List<Shelf>());
                clothesdic.Add(1, new List<Shelf>());
                clothesdic.Add(2, new List<Shelf>());
                clothesdic.Add(3, new List<Shelf>());
                clothesdic.Add(4, new List<Shelf>());
                clothesdic.Add(5, new List<Shelf>());
                clothesdic.Add(6, new List<Shelf>());
                clothesdic.Add(7, new List<Shelf>());
                clothesdic.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> hairdic = new Dictionary<int, List<Shelf>>();
                hairdic.Add(0, new List<Shelf>());
                hairdic.Add(1, new List<Shelf>());
                hairdic.Add(2, new List<Shelf>());
                hairdic.Add(3, new List<Shelf>());
                hairdic.Add(4, new List<Shelf>());
                hairdic.Add(5, new List<Shelf>());
                hairdic.Add(6, new List<Shelf>());
                hairdic.Add(7, new List<Shelf>());
                hairdic.Add(8, new List<Shelf>());
                Dictionary<int, List<Shelf>> otherdic = new Dictionary<int, List<Shelf>>();
                otherdic.Add(0, new List<Shelf>());
                otherdic.Add(1, new List<Shelf>());
                otherdic.Add(2, new List<Shelf>());
                otherdic.Add(3, new List<Shelf>());
                otherdic.Add(4, new List<Shelf>());
                otherdic.Add(5, new List<Shelf>());
                otherdic.Add(6, new List<Shelf>());
                otherdic.Add(7, new List<Shelf>());
                otherdic.Add(8, new List<Shelf>());
                // Each shelf lands in the list picked by its BigType and then its MainType. For
                // example, BigType 2 and MainType 0 goes to wrapdic[0], later reached as
                // shelfDict[2][0]. A BigType outside 1..6 or a MainType outside 0..8 is dropped
                // without any log.
                foreach (Shelf item in shelfs)
                {
                    switch (item.BigType)
                    {
                        case 1:
                            switch (item.MainType)
                            {
                                case 0:
                                    breaddic[0].Add(item);
                                    break;
                                case 1:
                                    breaddic[1].Add(item);
                                    break;
                                case 2:
                                    breaddic[2].Add(item);
                                    break;
                                case 3:
                                    breaddic[3].Add(item);
                                    break;
                                case 4:
                                    breaddic[4].Add(item);
                                    break;
                                case 5:
                                    breaddic[5].Add(item);
                                    break;
                                case 6:
                                    breaddic[6].Add(item);
                                    break;
                                case 7:
                                    breaddic[7].Add(item);
                                    break;
                                case 8:
                                    breaddic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 2:
                            switch (item.MainType)
                            {
                                case 0:
                                    wrapdic[0].Add(item);
                                    break;
                                case 1:
                                    wrapdic[1].Add(item);
                                    break;
                                case 2:
                                    wrapdic[2].Add(item);
                                    break;
                                case 3:
                                    wrapdic[3].Add(item);
                                    break;
                                case 4:
                                    wrapdic[4].Add(item);
                                    break;
                                case 5:
                                    wrapdic[5].Add(item);
                                    break;
                                case 6:
                                    wrapdic[6].Add(item);
                                    break;
                                case 7:
                                    wrapdic[7].Add(item);
                                    break;
                                case 8:
                                    wrapdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 3:
                            switch (item.MainType)
                            {
                                case 0:
                                    furnituredic[0].Add(item);
                                    break;
                                case 1:
                                    furnituredic[1].Add(item);
                                    break;
                                case 2:
                                    furnituredic[2].Add(item);
                                    break;
                                case 3:
                                    furnituredic[3].Add(item);
                                    break;
                                case 4:
                                    furnituredic[4].Add(item);
                                    break;
                                case 5:
                                    furnituredic[5].Add(item);
                                    break;
                                case 6:
                                    furnituredic[6].Add(item);
                                    break;
                                case 7:
                                    furnituredic[7].Add(item);
                                    break;
                                case 8:
                                    furnituredic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 4:
                            switch (item.MainType)
                            {
                                case 0:
                                    clothesdic[0].Add(item);
                                    break;
                                case 1:
                                    clothesdic[1].Add(item);
                                    break;
                                case 2:
                                    clothesdic[2].Add(item);
                                    break;
                                case 3:
                                    clothesdic[3].Add(item);
                                    break;
                                case 4:
                                    clothesdic[4].Add(item);
                                    break;
                                case 5:
                                    clothesdic[5].Add(item);
                                    break;
                                case 6:
                                    clothesdic[6].Add(item);
                                    break;
                                case 7:
                                    clothesdic[7].Add(item);
                                    break;
                                case 8:
                                    clothesdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 5:
                            switch (item.MainType)
                            {
                                case 0:
                                    hairdic[0].Add(item);
                                    break;
                                case 1:
                                    hairdic[1].Add(item);
                                    break;
                                case 2:
                                    hairdic[2].Add(item);
                                    break;
                                case 3:
                                    hairdic[3].Add(item);
                                    break;
                                case 4:
                                    hairdic[4].Add(item);
                                    break;
                                case 5:
                                    hairdic[5].Add(item);
                                    break;
                                case 6:
                                    hairdic[6].Add(item);
                                    break;
                                case 7:
                                    hairdic[7].Add(item);
                                    break;
                                case 8:
                                    hairdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case 6:
                            switch (item.MainType)
                            {
                                case 0:
                                    otherdic[0].Add(item);
                                    break;
                                case 1:
                                    otherdic[1].Add(item);
                                    break;
                                case 2:
                                    otherdic[2].Add(item);
                                    break;
                                case 3:
                                    otherdic[3].Add(item);
                                    break;
                                case 4:
                                    otherdic[4].Add(item);
                                    break;
                                case 5:
                                    otherdic[5].Add(item);
                                    break;
                                case 6:
                                    otherdic[6].Add(item);
                                    break;
                                case 7:
                                    otherdic[7].Add(item);
                                    break;
                                case 8:
                                    otherdic[8].Add(item);
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }
                // These Add calls need shelfDict to be free of keys 1 to 6 beforehand, because
                // Dictionary.Add throws on an existing key.
                UserData.shelfDict.Add(1, breaddic);
                UserData.shelfDict.Add(2, wrapdic);
                UserData.shelfDict.Add(3, furnituredic);
                UserData.shelfDict.Add(4, clothesdic);
                UserData.shelfDict.Add(5, hairdic);
                UserData.shelfDict.Add(6, otherdic);
            }
        }
    }

    /// <summary>
    /// 获取角色状态信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Characters()
    {
        // Splits the downloaded characters by CharacterType into three arrays and stores them in
        // UserData.characterDict under the keys 0, 1 and 2.
        string url = Uri.EscapeUriString(Util.game + "/characters");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // The character array is parsed from json.info the same way as the other
                // catalogues.
                Character[] characters = JsonConvert.DeserializeObject<Character[]>(json.info.ToString());
                List<Character> boycharacter = new List<Character>();
                List<Character> girlcharacter = new List<Character>();
                List<Character> petcharacter = new List<Character>();
                foreach (Character character in characters)
                {
                    // Only CharacterType 0, 1 and 2 are kept. With no default, any other value
                    // skips the character. For example, types [0, 2, 5, 0] give boycharacter two
                    // entries, petcharacter one, and girlcharacter none, and the type-5 character
                    // is dropped.
                    switch (character.CharacterType)
                    {
                        case 0:
                            boycharacter.Add(character);
                            break;
                        case 1:
                            girlcharacter.Add(character);
                            break;
                        case 2:
                            petcharacter.Add(character);
                            break;
                    }
                }
                // All three keys are added even when a list is empty, so characterDict[0..2]
                // always exists after a successful load, holding a zero-length array if needed.
                // ToArray stores fixed arrays, so later changes to the local lists would not reach
                // UserData.
                UserData.characterDict.Add(0, boycharacter.ToArray());
                UserData.characterDict.Add(1, girlcharacter.ToArray());
                UserData.characterDict.Add(2, petcharacter.ToArray());
            }
        }
    }

    /// <summary>
    /// 解锁客户信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Customers()
    {
        // Indexes each downloaded customer in UserData.customerDict by its UnLockLevel, giving at
        // most one customer per level.
        string url = Uri.EscapeUriString(Util.game + "/customers");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // Customers are parsed from json.info like the other catalogues. An empty array
                // adds nothing and leaves customerDict as it was.
                Customer[] customers = JsonConvert.DeserializeObject<Customer[]>(json.info.ToString());
                foreach (Customer customer in customers)
                {
                    // The key is UnLockLevel, so it must be unique across the payload and must not
                    // already be in customerDict. Dictionary.Add throws on a duplicate, which
                    // stops the loop midway: customers before the duplicate stay added and the
                    // rest are skipped.
                    UserData.customerDict.Add(customer.UnLockLevel, customer);
                }
            }
        }
    }

    /// <summary>
    /// 经验信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator Explist()
    {
        // Fetches the experience list and appends it to UserData.explistList.
        string url = Uri.EscapeUriString(Util.game + "/explist");
        UnityWebRequest webrequest = UnityWebRequest.Get(url);

        yield return webrequest.SendWebRequest();
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult json = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (json.code == (int)StatusType.success)
            {
                // The records are parsed into an array of Explist, the same name as this method,
                // and appended in server order.
                Explist[] explist = JsonConvert.DeserializeObject<Explist[]>(json.info.ToString());
                // AddRange appends rather than replaces. Unlike the dictionary loaders, a second
                // run would not throw; it would add the entries again after the existing ones,
                // doubling the list.
                UserData.explistList.AddRange(explist);
            }
        }
    }
    #endregion 

    public void OnHidePanel()
    {
        // Removes RegisteredPanel through the panel manager. Login calls this only in the new-user
        // branch, right after opening CreateUserPanel. The other branch leaves the removal to the
        // RegisteredPanel entry in LoadData.clear.
        Hotfix.IO.panelManager.ClearPanel(PanelType.RegisteredPanel);
    }
}
