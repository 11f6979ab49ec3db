/*
 * Builds nine DecorateListBtn entries under the scroll content and lets a drag that starts on one
 * of their nested ScrollRects move the panel's list instead. Update follows the left mouse button
 * from press to release. A press picks the touched nested ScrollRect and records positions. A hold
 * decides the direction once and, for a vertical drag, disables that nested ScrollRect and moves
 * the content. A release re-enables it and resets the direction state. The Mask button closes the
 * panel.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix
{
    public class DecoratePanel : MonoBehaviour
    {
        public Button backBtn;
        public GameObject Content;
        public ScrollRect scrollRect;
        public List<DecorateListBtn> decorateListBtnList;//加载的列表
        /// <summary>
        /// 是否向上拖拽
        /// </summary>
        private bool upDir = true;
        /// 记录是否初始化方向等数据
        private bool dirInited = false;
        //当前按住的滚动框
        public ScrollRect holdedScroll;
        /// 记录当前鼠标点击位置
        private Vector3 startPos;
        //记录鼠标点击时content位置
        private float contentX;
        /// <summary>
        /// Difference between the content's position and the pointer at the moment of the press;
        /// only its y is used while dragging.
        /// </summary>
        private Vector3 offPos;
        private void Awake()
        {
            backBtn = GameUtil.GetChildComponent<Button>(gameObject, "Mask");
            Content = GameUtil.GetChildGameObject(gameObject, "BG", "Scroll View", "Viewport", "Content");
            scrollRect = GameUtil.GetChildComponent<ScrollRect>(gameObject, "BG", "Scroll View");
            backBtn.onClick.AddListener(OnHidePanel);
        }

        private void Start()
        {
            // When UserData.store is null, nothing is built and decorateListBtnList stays null.
            if(UserData.store!=null)
            {
                decorateListBtnList = new List<DecorateListBtn>();
                // Entries get indexes 0 to 8 and are parented under Content in that order.
                for (int i = 0; i < 9; i++)
                {
                    DecorateListBtn decorateListBtn = GameUtil.AddComponent<DecorateListBtn>(IO.assetManager.LoadGameObject("DecorateListBtn", false, Content.transform));
                    decorateListBtn.InitBtn(i);
                    decorateListBtnList.Add(decorateListBtn);
                }
            }

        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var ScrollRects = GetComponentsInChildren<ScrollRect>();
                foreach (var sc in ScrollRects)
                {
                    // Only ScrollRects whose parent is a DecorateListBtn can start a drag; the
                    // first one whose rect contains the pointer is taken.
                    if (sc.transform.parent.GetComponent<DecorateListBtn>() == null)
                    {
                        continue;
                    }
                    if (RectTransformUtility.RectangleContainsScreenPoint(sc.GetComponent<RectTransform>(), Input.mousePosition))
                    {
                        holdedScroll = sc;
                        // Positions come from the first ScrollRect found under this panel, not
                        // from the touched one.
                        contentX = this.GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position.x;
                        startPos = Input.mousePosition;
                        offPos =  this.GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position-Input.mousePosition;
                        break;
                    }
                }
            }
            if (Input.GetMouseButton(0))
            {
                if (holdedScroll != null)
                {
                    var move = Input.mousePosition - startPos;
                    //只有鼠标移动距离超过50时赋值给方向
                    if (move.magnitude > 50 && !dirInited)
                    {
                        dirInited = true;
                        // Direction is decided once per press. For example, a move of (20, 60) has
                        // magnitude about 63, which is above 50, and |y| > |x|, so the drag counts
                        // as vertical.
                        if (Mathf.Abs(move.y) > Mathf.Abs(move.x))
                        {
                            upDir = true;
                            holdedScroll.enabled = false;
                        }
                        else
                            upDir = false;

                    }
                    // upDir is not reset on release, so a new drag keeps the previous value (true
                    // at first) until the 50-pixel check runs again.
                    if (upDir)
                    {
                        Vector3 worldpos;
                        // Maps the pointer onto the Viewport rect using a null camera. x is then
                        // pinned to its press-time value, so the content moves only vertically.
                        RectTransformUtility.ScreenPointToWorldPointInRectangle(this.GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").parent.GetComponent<RectTransform>(), Input.mousePosition, null, out worldpos);
                        worldpos.x = contentX;
                        worldpos.y += offPos.y;
                        this.GetComponentInChildren<ScrollRect>().transform.Find("Viewport/Content").position = worldpos;
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (holdedScroll != null)
                {
                    // Re-enabling the nested ScrollRect and clearing dirInited lets the next press
                    // choose a direction afresh.
                    holdedScroll.enabled = true;
                    holdedScroll = null;
                    dirInited = false;
                }
            }

        }



        public void OnHidePanel()
        {
            IO.panelManager.ClearPanel(PanelType.DecoratePanel);
        }
    }
}
