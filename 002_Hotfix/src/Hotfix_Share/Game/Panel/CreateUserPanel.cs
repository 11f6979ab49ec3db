/*
 * Collects a nickname for a new user. Start fills the field with a random name, and the random
 * button can reroll it. The create button rejects an empty name and otherwise sends it to the
 * server. On success the nick and gender are stored in UserData and saved, this panel is cleared
 * and the start animation panel opens; on failure the server's message is shown.
 */
using System;
using System.Collections;
using Model;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

    public class CreateUserPanel : MonoBehaviour
    {
        public InputField nameinput;
        public Button randombtn, createbtn;

        // Use this for initialization
        void Awake()
        {
            InitPanel();
        }

        // Use this for initialization
        void Start()
        {
            OnRandomBtn();
        }

        public void InitPanel()
        {
            nameinput = Hotfix.GameUtil.GetChildComponent<InputField>(gameObject, "BG", "Name");
            randombtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "RandomBtn");
            createbtn = Hotfix.GameUtil.GetChildComponent<Button>(gameObject, "BG", "CreateBtn");
            randombtn.onClick.AddListener(OnRandomBtn);
            createbtn.onClick.AddListener(OnCreateBtn);
        }

        public void OnRandomBtn()
        {
            nameinput.text = GetName();
        }

        public void OnCreateBtn()
        {
            if (string.IsNullOrEmpty(nameinput.text))
            {
                IO.tipswindowManager.CreateTipsWindow("设置失败", "请输入名称", "确认", "取消");
                return;
            }
            if (nameinput.text.Length < 1)
            {
                IO.tipswindowManager.CreateTipsWindow("设置失败", "名称长度不够", "确认", "取消");
                return;
            }
            StartCoroutine(SetNick());
        }

        /// <summary>
        /// Builds a name of three to six letters. For each letter, Random.Range(0, 2) yields 0 or
        /// 1, which picks uppercase or lowercase.
        /// </summary>
        public static string GetName()
        {
            string n = "";
            for (int i = 0; i < UnityEngine.Random.Range(3, 7); i++)
            {
                n += rangeName(UnityEngine.Random.Range(0, 2));
            }
            return n;
        }

        private static string rangeName(int i)
        {
            string val = "";
            switch (i)
            {
                case (0):
                    val = createBigAbc();
                    break;
                case (1):
                    val = createSmallAbc();
                    break;
            }
            return val;
        }

        private static string createBigAbc()
        {
            // The upper bound is exclusive, so 65 to 90 gives the ASCII codes of A through Z; the
            // lowercase variant uses 97 to 122 for a through z.
            int intVal = UnityEngine.Random.Range(65, 91);
            return Convert.ToChar(intVal).ToString();
        }
        private static string createSmallAbc()
        {
            int intVal = UnityEngine.Random.Range(97, 123);
            return Convert.ToChar(intVal).ToString();
        }

        public IEnumerator SetNick()
        {
            // EscapeDataString encodes only the nickname, so an & or = inside it cannot split the
            // query. false.ToString() sends the text "False".
            string url = Util.game + "/setNick?nick=" + Uri.EscapeDataString(nameinput.text) + "&gender=" + false.ToString();
            using UnityWebRequest webrequest = UnityWebRequest.Get(url);

            yield return webrequest.SendWebRequest();

            // A transport or HTTP error is only logged; the panel stays open and keeps its text.
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);

                yield break;

            }
            JsonResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                UserData.nick = nameinput.text;
                UserData.user.Nick = nameinput.text;
                UserData.user.Gender = false;
                // Saves the updated user data before this panel is cleared and the next one opens.
                Hotfix.IO.gamedataManager.SaveUserData("user");
                OnHidePanel();
                Hotfix.IO.panelManager.OpenPanel(PanelType.StartAnimatorPanel);
            }
            else
            {
                IO.tipswindowManager.CreateTipsWindow("设置失败", result.info.ToString(), "确认", "取消");
            }

        }
        public void  OnHidePanel()
        {
            Hotfix.IO.panelManager.ClearPanel(PanelType.CreateUserPanel);
        }

    }
