/*
 * Closes the decoration panel through the panel manager when the BG/BackBtn child is clicked;
 * Awake wires that listener through InitPanel.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class DecorationPanel : MonoBehaviour
{

    public Button backbtn;

    private void Awake()
    {
        InitPanel();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitPanel()
    {
        backbtn = GameUtil.GetChildComponent<Button>(this.gameObject, "BG", "BackBtn");
        backbtn.onClick.AddListener(OnHidePanel);

    }

    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.DecorationPanel);
    }


}
