/*
 * Fetches one store from the game server as a coroutine and copies the reply into the static
 * caches in UserData. A network error, an HTTP error or a non-success code is logged and ends the
 * coroutine with UserData unchanged. On success, store and containers are replaced. When the
 * user's own store is loaded and a different store was held before, the warehouse and staff
 * dictionaries are rebuilt as well.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace Model
{
    /// <summary>
    /// 服务器地址等工具
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// 游戏服务器地址（设置 GAME_SERVER，默认本机 5080 端口）
        /// </summary>
        public static string game => (Environment.GetEnvironmentVariable("GAME_SERVER") is string url && url != "" ? url : "http://127.0.0.1:5080").TrimEnd('/');

        /// <summary>
        /// 读取一个店铺（连同店主、货架和货架上的商品、店长、迎宾）到 UserData.store，货架按 Id 放进 UserData.containers；
        /// 自己的店铺（不是已在手里的那个时）另把仓库按 UserItem.Id 放进 UserData.userItemDict、店员按 CharacterType 放进 UserData.userCharacterDict
        /// </summary>
        public static IEnumerator GetStoreById<T>(T owner, int storeId)
        {
            using UnityWebRequest webrequest = UnityWebRequest.Get(game + "/store?id=" + storeId);
            // The coroutine resumes here once the request finishes; the using disposes the request
            // whenever the coroutine ends, including on yield break.
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
                yield break;
            }
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code != (int)StatusType.success)
            {
                Debug.Log(result.info);
                yield break;
            }
            // 已在手里的店铺，本地的仓库和店员比服务器的新：售出要等定时同步才告诉服务器
            bool held = UserData.store != null && UserData.store.Id == storeId;
            UserData.store = JsonConvert.DeserializeObject<Store>(result.info.ToString());
            // Cleared first so that containers from an earlier store do not remain; a null
            // Containers list leaves the dictionary empty.
            UserData.containers.Clear();
            if (UserData.store.Containers != null)
            {
                foreach (Container container in UserData.store.Containers)
                {
                    UserData.containers[container.Id] = container;
                }
            }
            // Example: reloading the own store that is already held skips this block, so local
            // warehouse and staff counts stay as they are.
            if (!held && UserData.user != null && UserData.store.User != null && UserData.store.User.Id == UserData.user.Id)
            {
                // 自己的店铺：回复里另带店铺的仓库（UserItems）和店员（UserCharacters）
                JObject info = JObject.Parse(result.info.ToString());
                UserData.userItemDict.Clear();
                // A missing or null UserItems entry gives an empty array, so the warehouse ends up
                // empty instead of throwing.
                foreach (UserItem userItem in info["UserItems"]?.ToObject<UserItem[]>() ?? new UserItem[0])
                {
                    UserData.userItemDict[userItem.Id] = userItem;
                }
                UserData.userCharacterDict.Clear();
                foreach (UserCharacter userCharacter in info["UserCharacters"]?.ToObject<UserCharacter[]>() ?? new UserCharacter[0])
                {
                    // Keyed by CharacterType, so of two staff with the same type only the last one
                    // read is kept.
                    UserData.userCharacterDict[userCharacter.Character.CharacterType] = userCharacter;
                }
            }
        }
    }
}
