using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Hotfix;

public class CustomerCharacter : CharacterBase
{
	public List<AStarNode> nodes;
	public bool bremove;
	public bool brubbish;

	public Vector3 start;
	public Vector3 target;
	public Vector3 end;
	public int rubbish;
	MainPanel panel;
	public int curstep;
	public int maxstep;
	public bool isWaitTime;
	public float waitTime;
	public float waitTimer;
	public bool isFlyer;
	public bool isBuy;
	public bool isEnterStore;
	public bool isMyStore;
	public bool isEnd;
	public bool isWait;
	public Vector3[] pos;
	void Awake()
	{
		waitTime=3;
		maxstep=5;
	}
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    	if(isWait)
    	{
    		return;
    	}
    	if(!brubbish)
    	{
    		if(isEnterStore&&isMyStore)
    		{
    			if(UnityEngine.Random.Range(0,100)>85)
		        {
		        	IO.rubbishManager.CreateRubbish(transform.position);
		        }
		        brubbish=true;
    		}
    	}

    	if(nodes.Count>0)
		{
			AStarNode node=nodes[0];
			this.transform.position = Vector3.MoveTowards(this.transform.position, node.pos, 3.5f * Time.deltaTime);
			if(this.transform.position.x<node.pos.x)
			{
				this.transform.transform.localScale= new Vector3(1,1,1);
			}

			else
			{
				this.transform.transform.localScale=new Vector3(-1,1,1);
			}
			if(Vector3.Distance(this.transform.position, node.pos) < 0.1f)
			{
				nodes.RemoveAt(0);
			}
		}
		if(nodes.Count<=0)
		{
			if(Vector3.Distance(transform.position,end) <= 1)
			{
				IO.playercharacterManager.RemoveCustomerCharacter(data.Id);
				return;
			}
			isWaitTime=true;
			if(waitTimer>=waitTime)
			{
				isWaitTime=false;
				waitTimer=0;
				curstep++;
				if(isMyStore&&isEnterStore)
				{
					follow.progressAngerSlider.value=(float)curstep/maxstep*100;
				}
				if(curstep==maxstep)
				{
					if(isMyStore)
					{
						if(isBuy)
						{
							PlayeAudio("成功");
							IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().ShowReport("顾客很开心");
						}
						else
						{
							PlayeAudio("生气");
							IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().ShowReport("顾客很生气");
						}
						follow.SetEnd(isBuy);
					}
					isEnd=true;
					end=new Vector3(70.7f,-10.7f,0);
					nodes.AddRange(IO.astarManager.AStarFindPath(this.transform.position,end));
				}
				else
				{
					target=pos[Random.Range(0,5)];
					nodes.AddRange(IO.astarManager.AStarFindPath(this.transform.position,target));
				}
			}
		}
		if(isWaitTime)
		{
			waitTimer+=Time.deltaTime;
		}
    }

    public void InitCharacter(Customer data,Vector3 startPos,Report report)
    {
    	nodes=new List<AStarNode>();
    	this.data=data;
    	reportData=report;
    	start=startPos;
    	
    	panel=IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>();

		pos=new Vector3[5];
		pos[0]=IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos1").transform.position;
    	pos[1]=IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos2").transform.position;
    	pos[2]=IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos3").transform.position;
    	pos[3]=IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos4").transform.position;
    	pos[4]=IO.storeManager.GetStore(report.SlotIndex).transform.Find("Pos5").transform.position;
		target=pos[Random.Range(0,5)];
		isMyStore=UserData.store.Slot==report.SlotIndex;
    	transform.position=start;
    	
    	Move();
    	follow=GameUtil.AddComponent<FollowBtn>(Model.IO.assetManager.LoadGameObject("FollowBtn", true, Model.IO.gui.transform, true, AssetType.Prefab,AssetType.ArtWork));
    	follow.InitBtn(this);
    }

    public void PlayeAudio(string name)
    {
        IO.audioManager.PlayAudio(name,true,GetComponent<AudioSource>());
    }

    public void Move()
    {
    	try
    	{
	    	if(isEnd)
			{
				nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position,end));
			}
			else
			{
				nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position,target));
			}
		}
		catch
		{
			
		}
    }

    public void BuyItem()
    {
    	if(isMyStore)
    	{
	    	isBuy=true;
	    	curstep=maxstep-1;
			waitTimer=waitTime;
			nodes.Clear();
		}
    }

    public void ShowDialog(string str,bool isHappy)
    {
    	follow.ShowDiaglog(str,isHappy);
    }

    public void EnterMyStore()
    {
    	reportData.SlotIndex=UserData.store.Slot;
    	pos[0]=IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos1").transform.position;
    	pos[1]=IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos2").transform.position;
    	pos[2]=IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos3").transform.position;
    	pos[3]=IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos4").transform.position;
    	pos[4]=IO.storeManager.GetStore(reportData.SlotIndex).transform.Find("Pos5").transform.position;
		target=pos[Random.Range(0,5)];
    	isMyStore=UserData.store.Slot==reportData.SlotIndex;
    	nodes.Clear();
    	isFlyer=true;
    	Move();
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag=="Store"&&collision.gameObject.GetComponent<StoreModel>().data.Slot==reportData.SlotIndex)
        {
        	isEnterStore=true;
        	if(isMyStore&&!isBuy&&!isEnd)
        	{
            	IO.panelManager.GetPanelInfo(PanelType.Main).container.GetComponent<MainPanel>().ShowReport("来了一位顾客想买东西");
                panel.customerList.Add(this);
            	follow.SetBuy();
        	}
        	else
        	{
        		follow.gameObject.SetActive(false);
        	}
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag=="Store"&&collision.gameObject.GetComponent<StoreModel>().data.Slot==reportData.SlotIndex)
        {
        	isEnterStore=false;
        	if(isMyStore)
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
