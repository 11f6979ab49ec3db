/*
 * Floating info panel for a building: Awake finds its text and three buttons under the BG child
 * and wires their clicks, and Update keeps it 300 units above the building, destroying itself when
 * the building is gone.
 */
using Hotfix;
using UnityEngine;
using UnityEngine.UI;

public partial class FollowBuildingPanel : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Lookups rely on the prefab's BG child holding Info, EnterBtn, DispatchBtn and CloseBtn;
        // the listeners below assume each button was found.
        infoText = GameUtil.GetChildComponent<Text>(gameObject, "BG", "Info");
        enterbtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "EnterBtn");
        dispatchBtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "DispatchBtn");
        closebtn = GameUtil.GetChildComponent<Button>(gameObject, "BG", "CloseBtn");

        enterbtn.onClick.AddListener(OnEnterFloor);
        dispatchBtn.onClick.AddListener(OnDispatchBtn);
        closebtn.onClick.AddListener(OnHidePanel);
    }
	
    // Update is called once per frame
    void Update()
    {
        // A null building reference also ends in self-destruction, so the panel does not outlive
        // its target.
        if (building != null)
        {
            if (building.gameObject == null)
            {
                Destroy(gameObject);
                return;
            }

            Vector2 moveBtn;
            moveBtn = Camera.main.WorldToScreenPoint(building.gameObject.transform.position);
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(
                Model.IO.gui.transform as RectTransform, moveBtn
                , null, out moveBtn))
            {
                moveBtn.y+=300;
                (transform as RectTransform).localPosition = moveBtn;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
