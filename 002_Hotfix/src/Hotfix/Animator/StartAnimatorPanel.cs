/*
 * Plays a three-page animated intro in which each page reveals its images one after another
 * through chained DOTween scale tweens. Start caches the pages and images, shows page one and runs
 * its chain. Every chain ends by clearing isExecute and showing the prompt text, which lets Update
 * accept a mouse click. The first click plays page two, whose chain ends by opening
 * StartBusinessPanel; that panel writes isStartBusiness and blocks clicks here while it is open.
 * The second click plays page three, branching on isStartBusiness, and sets isComplete, after
 * which a click fills LoadData and opens LoadPanel.
 */
using DG.Tweening;
using Model;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Hotfix
{
    //正常营业
    public class StartAnimatorPanel : MonoBehaviour
    {
        /// <summary>
        /// Set only by Next, which reads it to choose how to switch pages.
        /// </summary>
        public int selectId=0;
        /// <summary>
        /// The three page roots, found in Start by the child names "1" to "3"; each page switch
        /// activates one of them and hides the other two.
        /// </summary>
        public GameObject[] p;
        /// <summary>
        /// Counts clicks accepted by Update, plus calls to Next; Update plays page two when it
        /// reaches 1 and page three when it reaches 2, and any other value starts no animation.
        /// </summary>
        public int index=0;
        /// <summary>
        /// The images of pages one, two and three. Start allocates these arrays with lengths 5, 7
        /// and 11, replacing anything assigned in the Inspector.
        /// </summary>
        public Image[] p1;
        public Image[] p2;
        public Image[] p3;
        /// <summary>
        /// True while a tween chain is running; Update ignores clicks until the chain's last
        /// callback sets it back to false.
        /// </summary>
        public bool isExecute;
        /// <summary>
        /// Set when page three's chain finishes; from then on a click starts loading through
        /// LoadPanel.
        /// </summary>
        public bool isComplete;
        /// <summary>
        /// Written by StartBusinessPanel's buttons and read when page three's first tween
        /// completes, not at the click, so a value written during that first 1.1 seconds still
        /// decides the branch.
        /// </summary>
        public bool isStartBusiness;
        /// <summary>
        /// The prompt, shown at the end of every chain and hidden when a new chain starts.
        /// </summary>
        public Text text;
        void Start()
        {
            // Plays on the shared IO audio source, while the later clips in this class play on
            // this object's own AudioSource.
            IO.audioManager.PlayAudio("新手引导", true, Model.IO.audioSource);
            text = GameUtil.GetChildComponent<Text>(gameObject, "Text");
            // The array sizes match the child lookups below exactly, so adding an image means
            // growing the array and adding a lookup.
            p = new GameObject[3];
            p1 = new Image[5];
            p2 = new Image[7];
            p3 = new Image[11];
            // Lookups are by child name, so renaming a child in the hierarchy breaks the match.
            p[0] = GameUtil.GetChildGameObject(gameObject, "1");
            p[1] = GameUtil.GetChildGameObject(gameObject, "2");
            p[2] = GameUtil.GetChildGameObject(gameObject, "3");
            p1[0] = GameUtil.GetChildComponent<Image>(p[0], "1");
            p1[1] = GameUtil.GetChildComponent<Image>(p[0], "2");
            p1[2] = GameUtil.GetChildComponent<Image>(p[0], "3");
            p1[3] = GameUtil.GetChildComponent<Image>(p[0], "4");
            p1[4] = GameUtil.GetChildComponent<Image>(p[0], "5");

            p2[0] = GameUtil.GetChildComponent<Image>(p[1], "1");
            p2[1] = GameUtil.GetChildComponent<Image>(p[1], "2");
            p2[2] = GameUtil.GetChildComponent<Image>(p[1], "3");
            p2[3] = GameUtil.GetChildComponent<Image>(p[1], "4");
            p2[4] = GameUtil.GetChildComponent<Image>(p[1], "5");
            p2[5] = GameUtil.GetChildComponent<Image>(p[1], "6");
            p2[6] = GameUtil.GetChildComponent<Image>(p[1], "7");

            p3[0] = GameUtil.GetChildComponent<Image>(p[2], "1");
            // Index 1 holds child "2-1", so from index 2 on, p3[k] maps to child "k"; p3[1] and
            // p3[2] are alternatives chosen by isStartBusiness.
            p3[1] = GameUtil.GetChildComponent<Image>(p[2], "2-1");
            p3[2] = GameUtil.GetChildComponent<Image>(p[2], "2");
            p3[3] = GameUtil.GetChildComponent<Image>(p[2], "3");
            p3[4] = GameUtil.GetChildComponent<Image>(p[2], "4");
            p3[5] = GameUtil.GetChildComponent<Image>(p[2], "5");
            p3[6] = GameUtil.GetChildComponent<Image>(p[2], "6");
            p3[7] = GameUtil.GetChildComponent<Image>(p[2], "7");
            p3[8] = GameUtil.GetChildComponent<Image>(p[2], "8");
            p3[9] = GameUtil.GetChildComponent<Image>(p[2], "9");
            p3[10] = GameUtil.GetChildComponent<Image>(p[2], "10");
            // Shows page one, hides the other pages, then hides every image on all pages so that
            // each chain reveals its images onto an empty page.
            p[0].SetActive(true);
            p[1].SetActive(false);
            p[2].SetActive(false);
            // Blocks clicks until page one's chain finishes.
            isExecute = true;
            text.gameObject.SetActive(false);
            foreach (var item in p1)
            {
                item.gameObject.SetActive(false);
            }
            foreach (var item in p2)
            {
                item.gameObject.SetActive(false);
            }
            foreach (var item in p3)
            {
                item.gameObject.SetActive(false);
            }
            // Each step makes one image visible, starts it at scale 1.2 (shrinking into place) or
            // 0 (growing from nothing), tweens it to 1 and starts the next step in OnComplete.
            // Page one's five steps take 2.1+1.5+0.8+1.1+1.5 = 7.0 seconds.
            p1[0].gameObject.SetActive(true);
            p1[0].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
            p1[0].rectTransform.DOScale(1f, 2.1f).OnComplete(() =>
            {
                p1[1].gameObject.SetActive(true);
                p1[1].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                p1[1].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                {
                    IO.audioManager.PlayAudio("关门", true, GetComponent<AudioSource>());
                    p1[2].gameObject.SetActive(true);
                    p1[2].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                    p1[2].rectTransform.DOScale(1f, 0.8f).OnComplete(() =>
                    {
                        p1[3].gameObject.SetActive(true);
                        p1[3].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                        p1[3].rectTransform.DOScale(1f, 1.1f).OnComplete(() =>
                        {
                            p1[4].gameObject.SetActive(true);
                            p1[4].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                            p1[4].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                            {
                                // Last step of page one: show the prompt and re-enable clicks.
                                text.gameObject.SetActive(true);
                                isExecute = false;
                            });
                        });
                    });
                });
            });
        }

        void Update()
        {
            // Clicks are read only between chains, so index does not advance in the middle of an
            // animation.
            if (!isExecute)
            {
                // While StartBusinessPanel or StartFood is open, clicks are swallowed here, so a
                // press on that panel does not also advance the intro.
                if (IO.panelManager.IsOpenPanel(PanelType.StartBusinessPanel) || IO.panelManager.IsOpenPanel(PanelType.StartFood))
                {
                    return;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    // index is incremented before the checks, so the first accepted click selects
                    // page two (1) and the second selects page three (2).
                    index++;
                    if (index == 1)
                    {
                        // Same reset as in Start, with page two active instead of page one.
                        p[0].SetActive(false);
                        p[1].SetActive(true);
                        p[2].SetActive(false);
                        isExecute = true;
                        text.gameObject.SetActive(false);
                        foreach (var item in p1)
                        {
                            item.gameObject.SetActive(false);
                        }
                        foreach (var item in p2)
                        {
                            item.gameObject.SetActive(false);
                        }
                        foreach (var item in p3)
                        {
                            item.gameObject.SetActive(false);
                        }
                        p2[0].gameObject.SetActive(true);
                        p2[0].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                        // Page two's seven steps run 0.8+0.8+1.4+0.8+0.8+1.5+1.3 = 7.4 seconds
                        // before the final callback.
                        p2[0].rectTransform.DOScale(1f, 0.8f).OnComplete(() =>
                        {
                            p2[1].gameObject.SetActive(true);
                            p2[1].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                            p2[1].rectTransform.DOScale(1f, 0.8f).OnComplete(() =>
                            {
                                IO.audioManager.PlayAudio("喂", true, GetComponent<AudioSource>());
                                p2[2].gameObject.SetActive(true);
                                p2[2].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                p2[2].rectTransform.DOScale(1f, 1.4f).OnComplete(() =>
                                {
                                    p2[3].gameObject.SetActive(true);
                                    p2[3].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                    p2[3].rectTransform.DOScale(1f, 0.8f).OnComplete(() =>
                                    {
                                        p2[4].gameObject.SetActive(true);
                                        p2[4].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                        p2[4].rectTransform.DOScale(1f, 0.8f).OnComplete(() =>
                                        {
                                            p2[5].gameObject.SetActive(true);
                                            p2[5].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                            p2[5].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                            {
                                                p2[6].gameObject.SetActive(true);
                                                p2[6].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                                p2[6].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                                {

                                                    // Clicks are re-enabled and StartBusinessPanel is
                                                    // opened in the same callback, so the open-panel
                                                    // check at the top of Update keeps clicks blocked
                                                    // while that panel reports open.
                                                    text.gameObject.SetActive(true);
                                                    isExecute = false;
                                                    IO.panelManager.OpenPanel(PanelType.StartBusinessPanel);
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                        // Ends this click's handling, skipping the isComplete check below.
                        return;
                    }
                    if (index == 2)
                    {
                        p[0].SetActive(false);
                        p[1].SetActive(false);
                        p[2].SetActive(true);
                        isExecute = true;
                        text.gameObject.SetActive(false);
                        foreach (var item in p1)
                        {
                            item.gameObject.SetActive(false);
                        }
                        foreach (var item in p2)
                        {
                            item.gameObject.SetActive(false);
                        }
                        foreach (var item in p3)
                        {
                            item.gameObject.SetActive(false);
                        }
                        // This first step is shared by both branches; the branch is chosen in its
                        // callback.
                        p3[0].gameObject.SetActive(true);
                        p3[0].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                        p3[0].rectTransform.DOScale(1f, 1.1f).OnComplete(() =>
                        {
                            // When true, p3[1] (child "2-1") is shown and p3[2] is skipped;
                            // otherwise p3[2] is shown and p3[1] is skipped. p3[3] to p3[10]
                            // follow in both branches with the same timings.
                            if (isStartBusiness)
                            {
                                p3[1].gameObject.SetActive(true);
                                p3[1].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                p3[1].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                {
                                    p3[3].gameObject.SetActive(true);
                                    p3[3].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                    p3[3].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                    {
                                        p3[4].gameObject.SetActive(true);
                                        p3[4].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                        p3[4].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                        {
                                            p3[5].gameObject.SetActive(true);
                                            p3[5].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                            p3[5].rectTransform.DOScale(1f, 2.1f).OnComplete(() =>
                                            {
                                                p3[6].gameObject.SetActive(true);
                                                p3[6].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                p3[6].rectTransform.DOScale(1f, 1.7f).OnComplete(() =>
                                                {
                                                    p3[7].gameObject.SetActive(true);
                                                    p3[7].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                    p3[7].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                                {
                                                    p3[8].gameObject.SetActive(true);
                                                    p3[8].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                                    p3[8].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                                    {
                                                            // Only this branch plays a clip before p3[9].
                                                            IO.audioManager.PlayAudio("拍手", true, GetComponent<AudioSource>());
                                                            p3[9].gameObject.SetActive(true);
                                                        p3[9].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                        p3[9].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                                        {
                                                            p3[10].gameObject.SetActive(true);
                                                            p3[10].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                                            p3[10].rectTransform.DOScale(1f, 1.1f).OnComplete(() =>
                                                            {
                                                                // Both branches end the same way: the prompt is
                                                                // shown, clicks are re-enabled and isComplete is
                                                                // set, so the next click loads onward.
                                                                text.gameObject.SetActive(true);
                                                                isExecute = false;
                                                                isComplete = true;
                                                            });
                                                        });
                                                    });
                                                });
                                                });
                                            });
                                        });
                                    });
                                });
                            }
                            else
                            {
                                // This step takes 2.8 seconds against 1.5 for p3[1], so this
                                // branch lasts 15.7 seconds in total against 14.4 for the other.
                                p3[2].gameObject.SetActive(true);
                                p3[2].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                p3[2].rectTransform.DOScale(1f, 2.8f).OnComplete(() =>
                                {
                                    p3[3].gameObject.SetActive(true);
                                    p3[3].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                    p3[3].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                    {
                                        p3[4].gameObject.SetActive(true);
                                        p3[4].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                        p3[4].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                        {
                                            p3[5].gameObject.SetActive(true);
                                            p3[5].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                            p3[5].rectTransform.DOScale(1f, 2.1f).OnComplete(() =>
                                            {
                                                p3[6].gameObject.SetActive(true);
                                                p3[6].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                p3[6].rectTransform.DOScale(1f, 1.7f).OnComplete(() =>
                                                {
                                                    p3[7].gameObject.SetActive(true);
                                                    p3[7].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                    p3[7].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                                {
                                                    p3[8].gameObject.SetActive(true);
                                                    p3[8].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                                    p3[8].rectTransform.DOScale(1f, 1.5f).OnComplete(() =>
                                                    {
                                                        p3[9].gameObject.SetActive(true);
                                                        p3[9].rectTransform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                                        p3[9].rectTransform.DOScale(1f, 1.3f).OnComplete(() =>
                                                        {
                                                            p3[10].gameObject.SetActive(true);
                                                            p3[10].rectTransform.localScale = new Vector3(0f, 0f, 1f);
                                                            p3[10].rectTransform.DOScale(1f, 1.1f).OnComplete(() =>
                                                            {
                                                                text.gameObject.SetActive(true);
                                                                isExecute = false;
                                                                isComplete = true;
                                                            });
                                                        });
                                                    });
                                                });
                                                });
                                            });
                                        });
                                    });
                                });
                            }
                        });

                        return;

                    }

                }
            }
            // This check sits outside the !isExecute block. Once isComplete is set, isExecute is
            // also false, so the same click also increments index to 3, which matches no branch
            // above and starts no animation.
            if (isComplete)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // LoadData is filled before LoadPanel is opened: loadid becomes 2, MapPanel is
                    // added to open, this panel's type is added to clear and bloadpanel is set.
                    LoadData.loadid = 2;
                    LoadData.open.Add(PanelType.MapPanel);
                    LoadData.clear.Add(PanelType.StartAnimatorPanel);
                    LoadData.bloadpanel = true;
                    IO.panelManager.OpenPanel(PanelType.LoadPanel);
                }
            }

        }

        /// <summary>
        /// Advances index and shows page three at once, without running its tween chain or changing
        /// isExecute. Ids 1 and 2 do the same, and any other id changes only selectId and index.
        /// Because index is shared with Update, after a call that moves it from 1 to 2, the next
        /// accepted click makes it 3 and no page animation runs.
        /// </summary>
        public void Next(int id)
        {
            selectId = id;
            index++;
            if (selectId == 1)
            {
                p[0].SetActive(false);
                p[1].SetActive(false);
                p[2].SetActive(true);
            }
            else if (selectId == 2)
            {
                p[0].SetActive(false);
                p[1].SetActive(false);
                p[2].SetActive(true);
            }

        }

        /// <summary>
        /// Reports whether the pointer is over a UI element of the current EventSystem. On Android
        /// it checks the first touch by its finger id, so it needs at least one active touch there;
        /// on other platforms it uses the mouse-pointer overload.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
            }
            else
            {
                return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            }
        }
    }
}
