/*
 * Closes the backpack when its mask is clicked. In Update, it decides for each press whether a
 * drag scrolls a type list sideways or moves the panel vertically. A press inside a ScrollRect
 * whose parent carries BackpackListBtn records that scroll and the pointer's start. After 50
 * pixels of movement the direction is fixed for the rest of the press. A vertical drag disables
 * the inner scroll and moves content to follow the pointer, and release re-enables the inner
 * scroll.
 */
using DG.Tweening;
using Hotfix;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class BackpackPanel : MonoBehaviour
{
    public Button backBtn;
    public GameObject Content;
    public ScrollRect holdedScroll;
    private Vector3 startPos;
    private float contentX;
    private Vector3 offPos;
    private bool upDir = true;
    private bool dirInited = false;

    void Awake()
    {
        backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
        Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
        backBtn.onClick.AddListener(OnHidePanel);
    }



    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ScrollRect[] scrollRects = GetComponentsInChildren<ScrollRect>();
            foreach (var scroll in scrollRects)
            {
                // Only the per-type list scrolls count; every other ScrollRect is skipped.
                if (scroll.transform.parent.GetComponent<BackpackListBtn>() == null)
                {
                    continue;
                }
                bool flag = RectTransformUtility.RectangleContainsScreenPoint(scroll.GetComponent<RectTransform>(), Input.mousePosition);
                if (flag)
                {
                    holdedScroll = scroll;
                    // Positions come from the first ScrollRect that GetComponentInChildren finds,
                    // not from the pressed one. offPos keeps the gap between that content and the
                    // pointer.
                    contentX = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position.x;
                    startPos = Input.mousePosition;
                    offPos = GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position - Input.mousePosition;
                    break;
                }
            }
        }
        if (Input.GetMouseButton(0))
        {
            if (holdedScroll != null)
            {
                var dir = Input.mousePosition - startPos;
                // For example, a move of (30, 60) has length about 67 and is mostly vertical, so
                // the panel scrolls. A move of (40, 20) has length about 45 and decides nothing
                // yet.
                if (dir.magnitude > 50 && !dirInited)
                {
                    dirInited = true;
                    // A vertical choice disables the pressed list's ScrollRect, so it stops
                    // reacting while the outer content moves.
                    if (Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
                    {
                        upDir = true;
                        holdedScroll.enabled = false;
                    }
                    else upDir = false;
                }
                if (upDir)
                {
                    Vector3 worldpos;
                    // The null camera matches a screen-space overlay canvas. x is pinned to
                    // contentX so that only y follows the pointer.
                    RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").parent.GetComponent<RectTransform>(), Input.mousePosition, null, out worldpos);
                    worldpos.x = contentX;
                    worldpos.y += offPos.y;
                    GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position = worldpos;
                }

            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (holdedScroll != null)
            {
                // Resetting dirInited lets the next press choose its direction anew.
                holdedScroll.enabled = true;
                holdedScroll = null;
                dirInited = false;
            }
        }
    }
    public void OnHidePanel()
    {
        IO.panelManager.ClearPanel(PanelType.BackpackPanel);
    }
}
