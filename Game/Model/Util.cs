using System;
using System.Collections;
using Newtonsoft.Json;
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
        /// 读取一个店铺（连同店主、货架和货架上的商品、店长、迎宾）到 UserData.store，货架按 Id 放进 UserData.containers
        /// </summary>
        public static IEnumerator GetStoreById<T>(T owner, int storeId)
        {
            UnityWebRequest webrequest = UnityWebRequest.Get(game + "/store?id=" + storeId);
            yield return webrequest.SendWebRequest();
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
                yield break;
            }
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code != 1)
            {
                Debug.Log(result.info);
                yield break;
            }
            UserData.store = JsonConvert.DeserializeObject<Store>(result.info.ToString());
            UserData.containers.Clear();
            if (UserData.store.Containers != null)
            {
                foreach (Container container in UserData.store.Containers)
                {
                    UserData.containers[container.Id] = container;
                }
            }
        }
    }
}
