/*
 * Shown after a registration succeeds, this panel waits three seconds on the shared timer, then
 * opens the login panel and clears both the registration panel and itself.
 */
using UnityEngine;
using Hotfix;

public class RegisteredSuccessPanel : MonoBehaviour
{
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
    public void InitPanel()
    {
        IO.timerManager.TimerStart(3f, Inited);
    }
    public void Inited()
    {
        OnShowLoginPanel();
        // The login panel opens before the other two panels are cleared.
        OnHideRegisteredPanel();
        OnHidePanel();
    }
    public void OnShowLoginPanel()
    {
        IO.panelManager.OpenPanel(PanelType.LoginPanel);
    }
    public void OnHideRegisteredPanel()
    {
        IO.panelManager.ClearPanel(PanelType.RegisteredPanel);
    }
    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.RegisteredSuccessPanel);
    }
}
