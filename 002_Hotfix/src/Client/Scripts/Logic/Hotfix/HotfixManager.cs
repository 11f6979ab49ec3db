using UnityEngine;
using UnityEngine.UI;
using Model;
using Model.IO;
using Model.UI;
using Newtonsoft.Json;
using Model.Utils;
using PathfindingSystem;
using DG.Tweening;
using UnityEngine.Networking;

namespace Hotfix
{
    public class Hotfix : MonoBehaviour
    {
        public static void InitHotfix()
        {
            GameObject go = new GameObject();
            go.name = "HotfixManager";
            go.tag = "HotfixManager";
            GameUtil.AddComponent<GManager>(go);
            DontDestroyOnLoad(go);
        }
    }
}
