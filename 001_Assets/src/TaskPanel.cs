/*
 * Finds the back button at BG/BackBtn when the object wakes, and makes clicking it clear the task
 * panel through the shared panel manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Hotfix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Hotfix.IO;

public class TaskPanel : MonoBehaviour
{
    public Button backbtn;
    void Awake()
    {
        InitPanel();
    }


    void Start()
    {

    }


    void Update()
    {

    }

    public void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "BackBtn");
        backbtn.onClick.AddListener(OnHidePanel);
    }

    public void OnHidePanel()
    {
        // panelManager is reached through the static import of Hotfix.IO.
        panelManager.ClearPanel(PanelType.TaskPanel);
    }
}
