/*
 * Runs the registration screen: Awake finds its fields, buttons and message text by child name and
 * wires the buttons. The register button starts a coroutine that posts the three fields to the
 * game server. A success code saves the credentials and chains into Login, and any other code
 * shows the server's message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Model;
using Hotfix;
using IO = Hotfix.IO;

public partial class RegisteredPanel : MonoBehaviour
{
    public InputField account;
    public InputField password;
    public InputField checkpassword;
    public Button registeredbtn;
    public Button loginbtn;
    public Button backbtn;
    public Text informationtext;
    private void Awake()
    {
        InitPanel();
    }
    public void InitPanel()
    {
        // These names must match the panel's child objects for each reference to be found.
        account = GameUtil.GetChildComponent<InputField>(gameObject, "Account");
        password = GameUtil.GetChildComponent<InputField>(gameObject, "Password");
        checkpassword = GameUtil.GetChildComponent<InputField>(gameObject, "CheckPassword");
        registeredbtn = GameUtil.GetChildComponent<Button>(gameObject, "RegisteredBtn");
        loginbtn = GameUtil.GetChildComponent<Button>(gameObject, "LoginBtn");
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BackBtn");
        informationtext = GameUtil.GetChildComponent<Text>(gameObject, "Information");
        registeredbtn.onClick.AddListener(OnRegisteredBtn);
        // Listeners run in the order added, so the login and back buttons each hide this panel
        // first and then open the login panel.
        loginbtn.onClick.AddListener(OnHidePanel);
        loginbtn.onClick.AddListener(OnShowLoginPanel);
        backbtn.onClick.AddListener(OnHidePanel);
        backbtn.onClick.AddListener(OnShowLoginPanel);
    }
    public void OnRegisteredBtn()
    {
        StartCoroutine(Registered(account.text, password.text, checkpassword.text));
    }
    public void OnShowLoginPanel()
    {
        IO.panelManager.OpenPanel(PanelType.LoginPanel);
    }
    public void OnShowRegisteredSuccessPanel()
    {
        IO.panelManager.OpenPanel(PanelType.RegisteredSuccessPanel);
    }
    public IEnumerator Registered(string username, string password, string password2)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("password2", password2);
        string url = Uri.EscapeUriString(Util.game + "/register");
        using UnityWebRequest webrequest = UnityWebRequest.Post(url, form);
        // The using declaration disposes the request only when this coroutine finishes, after the
        // response has been read.
        yield return webrequest.SendWebRequest();
        // Transport and HTTP failures are only logged, so the information text is left unchanged.
        if (webrequest.isNetworkError || webrequest.isHttpError)
        {
            Debug.Log(webrequest.error);
        }
        else
        {
            JsonResult result = JsonConvert.DeserializeObject<JsonResult>(webrequest.downloadHandler.text);
            if (result.code == (int)StatusType.success)
            {
                // UserData is filled before the save under the "user" key so that the save holds
                // the new credentials, and Login then receives the same values.
                UserData.account = username;
                UserData.password = password;
                IO.gamedataManager.SaveUserData("user");
                StartCoroutine(Login(UserData.account, UserData.password));
            }
            else
            {
                informationtext.text = result.info.ToString();
            }
        }
    }
}
