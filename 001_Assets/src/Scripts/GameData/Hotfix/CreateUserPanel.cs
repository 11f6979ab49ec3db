/*
 * Asks a new player for a nickname, prefilled with a random string of letters, and registers it
 * with the server. Awake finds the input and buttons, Start fills in a random name, and the create
 * button checks the input before SetNick sends it. On success the nickname is saved in UserData
 * and the start animation panel opens; on refusal the server's message is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Random = UnityEngine.Random;
using Model;

namespace Hotfix
{
    public class CreateUserPanel : MonoBehaviour
    {
        public InputField nameinput;
        public Button randombtn;
        public Button createbtn;
        void Awake()
        {
            InitPanel();

        }
        void Start()
        {
            // Runs after Awake has found nameinput, so the field starts filled.
            OnRandomBtn();
        }

        public void InitPanel()
        {
            nameinput = GameUtil.GetChildComponent<InputField>(this.gameObject, "BG", "Name");
            randombtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "RandomBtn");
            createbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "CreateBtn");

            randombtn.onClick.AddListener(OnRandomBtn);
            createbtn.onClick.AddListener(OnCreateBtn);

        }

        public void OnRandomBtn()
        {
            nameinput.text = GetName();
        }

        public void OnCreateBtn()
        {
            // A null or empty name stops here with a tips window and no request.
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

        public static string GetName()
        {
            string elem = "";
            // The bound is drawn again on every check, so the loop stops at the first i not below
            // a fresh draw from 3 to 6, which gives at least 3 and at most 6 letters.
            for (int i = 0; i < UnityEngine.Random.Range(3, 7); i++)
            {
                // Range(0, 2) returns 0 or 1, picking upper or lower case with equal odds.
                elem += rangeName(UnityEngine.Random.Range(0, 2));
            }
            return elem;
        }

        private static string rangeName(int i)
        {
            string elem = "";
            switch (i)
            {
                case 0:
                    elem = createBigAbc();//获得一个随机都大写字母
                    break;
                case 1:
                    elem = createSmallAbc();//获得一个随机的小写字母
                    break;
            }
            return elem;
        }

        //随机产生一个大写字母
        private static string createBigAbc()
        {
            // Range(65, 91) yields 65 to 90, the ASCII codes of A to Z.
            return System.Convert.ToChar(UnityEngine.Random.Range(65, 91)).ToString();
        }

        //随机产生一个小写字母
        private static string createSmallAbc()
        {
            // 97 to 122 covers a to z in ASCII.
            return System.Convert.ToChar(UnityEngine.Random.Range(97, 123)).ToString();
        }

        public IEnumerator SetNick()
        {
            // Only the nick is escaped, with EscapeDataString; gender is sent as the text False.
            string url = Util.game + "/setNick?nick=" + System.Uri.EscapeDataString(nameinput.text) + "&gender=" + false.ToString();
            using UnityEngine.Networking.UnityWebRequest webrequest = UnityEngine.Networking.UnityWebRequest.Get(url);//把url添加到UnityWebRequest控件
            yield return webrequest.SendWebRequest();//发送url请求
            if (webrequest.isNetworkError || webrequest.isHttpError)
            {
                Debug.Log(webrequest.error);
            }
            else
            {
                JsonResult jsonResult = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
                if (jsonResult.code == (int)StatusType.success)
                {
                    // Writes the nick to both UserData fields and saves the user data before the
                    // panel closes.
                    UserData.nick = nameinput.text;
                    UserData.user.Nick = nameinput.text;
                    UserData.user.Gender = false;
                    IO.gamedataManager.SaveUserData("user");
                    OnHidePanel();
                    IO.panelManager.OpenPanel(PanelType.StartAnimatorPanel);
                }
                else
                {
                    IO.tipswindowManager.CreateTipsWindow("设置失败", jsonResult.info.ToString(), "确认", "取消");
                }
            }
        }


        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.CreateUserPanel);
        }


    }
}
