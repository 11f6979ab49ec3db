/*
 * Sets up the character panel. Awake finds the mask button and the scroll content, and clicking
 * the mask closes the panel through the panel manager.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class CharacterPanel : MonoBehaviour
{
    public Button backBtn;
    public GameObject Content;
    void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn.onClick.AddListener(OnHidePanel);
    }
  
    public void OnHidePanel()
    {   
        IO.panelManager.ClearPanel(PanelType.CharacterPanel);
    }
}
