using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Hotfix;

public class AICharacter : CharacterBase
{
	public List<AStarNode> nodes;

    void Awake()
    {
    	nodes = new List<AStarNode>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(nodes.Count>0)
		{
			AStarNode node=nodes[0];
			this.transform.position = Vector3.MoveTowards(this.transform.position, node.pos, 1.5f * Time.deltaTime);
			if(this.transform.position.y<node.pos.y)
			{
				this.transform.transform.localScale= new Vector3(5,5,5);
			}
			else
			{
				this.transform.transform.localScale=new Vector3(-5,5,5);
			}
			if(Vector3.Distance(this.transform.position, node.pos) < 0.1f)
			{
				nodes.RemoveAt(0);
				if(nodes.Count<=0)
				{
					nodes.AddRange(IO.astarManager.AStarFindPath(this.transform.position,new Vector3(Random.Range(-100,100),Random.Range(-100,100))));
				}
			}
		}
    }


    public void InitCharacter(Character data,Vector3 pos)
    {
        transform.position = pos;
        nodes.AddRange(IO.astarManager.AStarFindPath(pos, new Vector3(Random.Range(-100,100), Random.Range(-100, 100))));
    }
}
