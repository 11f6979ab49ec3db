/*
 * A shop customer that walks A* paths between five spots in a store slot, waits at each, and after
 * maxstep waits walks to a fixed exit point, where the player character manager removes it.
 * Trigger events record when it is inside its target store; if that store is the player's, the
 * customer joins MainPanel.customerList and its follow button offers a sale. BuyItem moves the
 * step counter forward so the next finished wait ends the visit as a purchase, while reaching the
 * last step without buying ends it angry. EnterMyStore sends a customer to the player's slot.
 * InitCharacter must run before Update, because it creates the node list that Update reads.
 */
using System.Collections.Generic;
using UnityEngine;
using TencentMap.Utils;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CustomerCharacter : CharacterBase
{
    public List<AStarNode> nodes;//移动列表
    public bool bremove;//被移除
    /// <summary>
    /// Set on the first frame inside the player's store whether or not litter was dropped, so each
    /// customer rolls only once.
    /// </summary>
    public bool brubbish;//出过垃圾
    public Vector3 start;//开始位置
    public Vector3 target;//目标位置
    public Vector3 end;//结束位置
    public int rubbish;//垃圾数量
    private MainPanel panel;
    /// <summary>
    /// Counts finished waits; reaching maxstep starts the exit walk.
    /// </summary>
    public int curstep;
    public int maxstep;
    /// <summary>
    /// waitTimer collects frame time while isWaitTime is set; once it reaches waitTime the current
    /// stop is over.
    /// </summary>
    public bool isWaitTime;
    public float waitTime;
    public float waitTimer;
    public bool isFlyer;
    public bool isBuy;
    public bool isEnterStore;
    public bool isMyStore;
    public bool isEnd;
    /// <summary>
    /// While true, Update returns at once and the customer freezes in place.
    /// </summary>
    public bool isWait;

    /// <summary>
    /// Five stop positions read from the children Pos1 to Pos5 of the store at the report's slot.
    /// </summary>
    public Vector3[] pos;
    void Awake()
    {
        // With these values a customer makes five stops of about 3 seconds each before leaving.
        waitTime = 3;
        maxstep = 5;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isWait) return;

        if (!brubbish)
        {
            if (isEnterStore && isMyStore)
            {
                // Range(0, 100) yields 0 to 99, so only 86 to 99 drop litter, a 14% chance.
                if (Random.Range(0, 100) > 85)
                {
                    Hotfix.IO.rubbishManager.CreateRubbish(transform.position);
                }
                brubbish = true;
            }
        }

        if (nodes.Count > 0)
        {
            AStarNode node = nodes[0];

            // Customers walk at 3.5 units per second and flip their x scale to face the waypoint.
            transform.position = Vector3.MoveTowards(transform.position, node.pos, 3.5f * Time.deltaTime);
            if (transform.position.x < node.pos.x)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            if (Vector3.Distance(transform.position, node.pos) < 0.1f)
            {
                nodes.RemoveAt(0);
            }

        }
        // With the path used up, a customer within 1 unit of end is removed and Update stops at
        // once; otherwise it waits.
        if (nodes.Count <= 0)
        {   
            if (Vector3.Distance(transform.position, end) <= 1.0f)
            {         
                Hotfix.IO.playercharacterManager.RemoveCustomerCharacter(data.Id);
                return;
            }
            isWaitTime = true;

            // Trace: with waitTime 3, after about three seconds of empty-path frames the timer
            // resets and curstep goes up; the rise that makes it equal maxstep takes the exit
            // branch.
            if (waitTimer >= waitTime)
            {
                isWaitTime = false;
                waitTimer = 0;
                curstep++;
                if (isMyStore && isEnterStore)
                {
                    // Shows progress as a percentage, e.g. step 2 of 5 gives 40.
                    follow.progressAngerSlider.value = 1.0f*(float)curstep / (float)maxstep * 100;
                }
                if (curstep == maxstep)
                {
                    if (isMyStore)
                    {
                        if (isBuy)
                        {
                            PlayAudio("成功");
                            Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("顾客很开心");
                        }
                        else
                        {
                            PlayAudio("生气");
                            Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("顾客很生气");
                        }

                        follow.SetEnd(isBuy);
                    }
                    isEnd = true;
                    // Fixed exit point, set here so the distance check above recognises arrival.
                    end = new Vector3(70.7f, -10.7f, 0);
                    nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position, end));
                }
                else
                {
                    //每次移动一下
                    target = pos[Random.Range(0, 5)];
                    nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position, target));
                }
                return;
            }
           
        }
        // The timer only advances after a frame has found the path list empty.
        if (isWaitTime)
        {
            waitTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Reads the store at report.SlotIndex five times; if that store lacks any child Pos1 to Pos5,
    /// Transform.Find returns null and reading its transform throws.
    /// </summary>
    public void InitCharacter(Customer data, Vector3 startPos,Report report)
    {
        nodes = new List<AStarNode>();
        this.data = data;


        reportData = report;
        start = startPos;
        panel = Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>();
        pos = new Vector3[5];
        pos[0] = Hotfix.IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos1").transform.position;
        pos[1] = Hotfix.IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos2").transform.position;
        pos[2] = Hotfix.IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos3").transform.position;
        pos[3] = Hotfix.IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos4").transform.position;
        pos[4] = Hotfix.IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos5").transform.position;

        target = pos[Random.Range(0, 5)];
        // Counts as the player's store only when both the slot and MainPanel's current layer match
        // UserData.store.
        isMyStore = UserData.store.Slot == report.SlotIndex && UserData.store.Layer == panel.layer;

        transform.position = start;

        // follow is created after this call; Update and the trigger handlers use it, so it must
        // exist before they run.
        Move();
        follow = Hotfix.GameUtil.AddComponent<FollowBtn>(Model.IO.assetManager.LoadGameObject("FollowBtn", true, Model.IO.gui.transform, true, AssetType.UI, AssetType.Button));
        follow.InitBtn(this);



    }
    public void PlayAudio(string name)
    {
        Hotfix.IO.audioManager.PlayAudio(name, true,GetComponent<AudioSource>());

    }
    /// <summary>
    /// Adds a path to end once the customer is leaving, otherwise to target. Any exception from the
    /// pathfinder or from AddRange is swallowed, so the node list stays as it was.
    /// </summary>
    public void Move()
    {
        try
        {
            if (isEnd)
            {
                nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position, end));
            }
            else
            {

                nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position, target));
            }

        }
        catch
        {
            
        }
    }

    /// <summary>
    /// Affects only customers in the player's store. Setting curstep to maxstep - 1 and waitTimer
    /// to waitTime, then clearing the path, makes the next Update finish the wait at once, raise
    /// curstep to maxstep and leave as a happy buyer. Removing the customer from customerList takes
    /// it off the panel's sale list.
    /// </summary>
    public void BuyItem()
    {
        if (isMyStore)
        {
            isBuy = true;
            panel.customerList.Remove(this);
            curstep = maxstep - 1;
            waitTimer = waitTime;
            nodes.Clear();
        }
        
        
    }
    public void ShowDialog(string str, bool isHappy)
    {
        follow.ShowDialog(str, isHappy);
    }
    //进入自己的店铺
    public void EnterMyStore()
    {
        // Points the report at the player's slot and reloads the five spots from that store;
        // isMyStore still also needs the panel layer to match.
        reportData.SlotIndex = UserData.store.Slot;

        pos[0] = Hotfix.IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos1").transform.position;
        pos[1] = Hotfix.IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos2").transform.position;
        pos[2] = Hotfix.IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos3").transform.position;
        pos[3] = Hotfix.IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos4").transform.position;
        pos[4] = Hotfix.IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos5").transform.position;
        target = pos[Random.Range(0, 5)];
        isMyStore = UserData.store.Slot == reportData.SlotIndex && UserData.store.Layer == panel.layer;
        nodes.Clear();
        isFlyer = true;
        Move();
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Only a store whose slot equals the report's slot counts; other stores are passed through
        // without effect.
        if (collision.gameObject.tag == "Store")
        {
            if (collision.gameObject.GetComponent<StoreModel>().data.Slot == reportData.SlotIndex)
            {
                isEnterStore = true;
                // A buyer is offered only on entering the player's store before buying and before
                // the exit walk; in every other case the follow button is hidden.
                if (isMyStore  && !isBuy && !isEnd)
                {
                    Hotfix.IO.panelManager.GetPanelInfo(PanelType.MainPanel).container.GetComponent<MainPanel>().ShowReport("来了一位顾客想买东西");
                    panel.customerList.Add(this);
                    follow.SetBuy();
                }
                else
                {
                    follow.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Store")
        {
            if (collision.gameObject.GetComponent<StoreModel>().data.Slot == reportData.SlotIndex)
            {
                isEnterStore = false;
                // Leaving the player's store takes the customer off the sale list; leaving any
                // other store hides the follow button.
                if (isMyStore)
                {
                    panel.customerList.Remove(this);
                }
                else
                {
                    follow.gameObject.SetActive(false);
                }
            }
        }
    }

}
