/*
 * Keeps the last logged-in account in a JSON file under persistentDataPath, named by key.
 * GetUserData copies the account, password, nick and guide step into UserData. SaveUserData writes
 * them back and keeps the guide progress of other accounts in a table keyed by account.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// 本地存档：保存登录过的账号和它的新手引导进度
    /// </summary>
    public class GameDataManager : MonoBehaviour
    {
        private class SavedUser
        {
            public string account;
            public string password;
            public string nick;
            public int guideId;
            // 本机其他账号各自的引导进度，键为账号
            public Dictionary<string, int> guideIds = new Dictionary<string, int>();
        }

        private static string FilePath(string key)
        {
            return Path.Combine(Application.persistentDataPath, key + ".json");
        }

        /// <summary>
        /// 读取存档到 UserData
        /// </summary>
        public void GetUserData(string key)
        {
            // With no file, UserData is left unchanged.
            if (!File.Exists(FilePath(key)))
            {
                return;
            }
            SavedUser saved = JsonConvert.DeserializeObject<SavedUser>(File.ReadAllText(FilePath(key)));
            UserData.account = saved.account;
            UserData.password = saved.password;
            UserData.nick = saved.nick;
            UserData.guideId = saved.guideId;
        }

        /// <summary>
        /// 把 UserData 的账号存档
        /// </summary>
        public void SaveUserData(string key)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            // The previous save is read before it is overwritten, so its per-account table
            // survives.
            SavedUser before = File.Exists(FilePath(key)) ? JsonConvert.DeserializeObject<SavedUser>(File.ReadAllText(FilePath(key))) : new SavedUser();
            // For example, saving account B over a file for A stores the current UserData.guideId
            // as A's entry, then sets UserData.guideId to B's stored entry, or 0 if B has none.
            if (before.account != UserData.account)
            {
                // 换了账号：原账号的引导进度留给原账号，新账号接着它自己的
                if (!string.IsNullOrEmpty(before.account)) before.guideIds[before.account] = UserData.guideId;
                UserData.guideId = !string.IsNullOrEmpty(UserData.account) && before.guideIds.TryGetValue(UserData.account, out int guideId) ? guideId : 0;
            }
            SavedUser saved = new SavedUser
            {
                account = UserData.account,
                password = UserData.password,
                nick = string.IsNullOrEmpty(UserData.nick) && UserData.user != null ? UserData.user.Nick : UserData.nick,
                guideId = UserData.guideId,
                guideIds = before.guideIds
            };
            File.WriteAllText(FilePath(key), JsonConvert.SerializeObject(saved));
        }
    }
}
