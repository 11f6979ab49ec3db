using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using Hotfix;

public class RegisteredSuccessPanel : MonoBehaviour
{
    void Awake()
    {
        InitPanel();
    }

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    public void InitPanel()
    {
        IO.timerManager.TimerStart(3f, Inited);
    }

    public void Inited()
    {
        OnShowLoginPanel();
        OnHideRegisteredPanel();
        OnHidePanel();
    }

    public void OnShowLoginPanel()
    {
        IO.panelManager.OpenPanel(PanelType.Login);
    }

    public void OnHideRegisteredPanel()
    {
        IO.panelManager.ClearPanel(PanelType.Registered);
    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.RegisteredSuccess);
    }
}
