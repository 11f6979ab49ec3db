/*
 * Minimal wait-list window: on Awake it finds the back button and the scroll view's Content object
 * and makes the back button close the panel through panelManager; nothing in this class fills the
 * content.
 */
using Hotfix;
using static Hotfix.IO;
using static Model.IO;
using Model;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;

public class WaitPanel : MonoBehaviour
{
    public Button backbtn;
    public GameObject content;
    private void Awake()
    {
        InitPanel();
    }
    private void Start()
    {
    }
    private void Update()
    {
    }
    private void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        content = GameUtil.GetChildGameObject(gameObject, "Scroll View", "Viewport", "Content");
        backbtn.onClick.AddListener(OnHidePanel);
    }
    private void OnHidePanel()
    {
        panelManager.ClearPanel(PanelType.WaitPanel);
    }
}
