/*
 * Fills the panel with nine DecorateListBtn entries and, each frame, routes mouse drags that start
 * on a scroll view nested inside one of them. A drag that first goes mostly vertical disables that
 * inner scroll view and moves the panel's first child scroll content by hand. A mostly horizontal
 * drag is left to the inner view. The press, drag and release branches share the held-scroll,
 * start, offset and direction fields.
 */
using Hotfix;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DecoratePanel:MonoBehaviour
{
    public Button backBtn;
    public GameObject Content;
    public ScrollRect scrollRect;
    public List<DecorateListBtn> decorateListBtnList;

    public ScrollRect holdedScroll;
    Vector3 startPos;
    float contentX;
    Vector3 offPos;
    bool dirInited;
    /// <summary>
    /// Not reset on release, so until a new drag passes 50 pixels the last decided direction
    /// applies; before any decision it is true, so content follows the pointer vertically straight
    /// away.
    /// </summary>
    bool upDir = true;

    private void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(this.gameObject, "Mask");
        Content = GameUtil.GetChildGameObject(this.gameObject, "BG","Scroll View","Viewport","Content");
        scrollRect = GameUtil.GetChildComponent<ScrollRect>(this.gameObject, "BG", "Scroll View");
        backBtn.onClick.AddListener(OnHidePanel);
    }

    void Start()
    {
        // Without store data no entries are built; otherwise indices 0 to 8 go to InitBtn in
        // order.
        if (UserData.store == null)
            return;
        decorateListBtnList = new List<DecorateListBtn>();
        for (int i = 0; i < 9; i++)
        {
            DecorateListBtn btn = GameUtil.AddComponent<DecorateListBtn>(Model.IO.assetManager.LoadGameObject("DecorateListBtn",false,Content.transform));
            btn.InitBtn(i);
            decorateListBtnList.Add(btn);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            foreach (var scroll in GetComponentsInChildren<ScrollRect>())
            {
                if (scroll.transform.parent.GetComponent<DecorateListBtn>() != null &&
                    RectTransformUtility.RectangleContainsScreenPoint(scroll.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    holdedScroll = scroll;
                    // Content x and the content-minus-pointer offset come from the first
                    // ScrollRect among the children, not necessarily the one pressed. The offset
                    // stops the content jumping to the pointer: where world and screen points
                    // coincide, content y 500 pressed at y 400 gives offset 100, so pointer y 460
                    // places content at 560.
                    contentX = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position.x;
                    startPos = Input.mousePosition;
                    offPos = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position - Input.mousePosition;
                    break;
                }
            }
        }
        if(Input.GetMouseButton(0))
        {
            if (holdedScroll != null)
            {
                Vector3 off = Input.mousePosition - startPos;
                // Direction is decided once per press, after the pointer has moved more than 50
                // pixels: (10, 60) has length about 61 and |60| > |10|, so it counts as vertical.
                if(off.magnitude>50 &&!dirInited)
                {
                    dirInited = true;
                    if(Mathf.Abs(off.y)>Mathf.Abs(off.x))
                    {
                        upDir = true;
                        holdedScroll.enabled = false;
                    }
                    else
                    {
                        upDir = false;
                    }
                }
                if(upDir)
                {
                    Vector3 pos;
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").parent.GetComponent<RectTransform>(), Input.mousePosition,
                    null, out pos);
                    pos.x = contentX;
                    pos.y += offPos.y;
                    GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position = pos;
                }
            }
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            if (holdedScroll != null)
            {
                // Re-enables the inner scroll view in case a vertical drag turned it off.
                holdedScroll.enabled = true;
                holdedScroll = null;
                dirInited = false;
            }
        }
    }

    public void OnHidePanel()
    {
        Hotfix.IO.panelManager.ClearPanel(PanelType.DecoratePanel);
    }

}
