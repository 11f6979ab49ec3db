/*
 * A wandering character that walks along an A* waypoint list. Whenever it reaches the last
 * waypoint, it asks for a path to a new random point, so it keeps moving once started.
 */
using System.Collections.Generic;
using UnityEngine;

public class AICharacter : CharacterBase
{
    public List<AStarNode> nodes;//移动列表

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
        // Moves toward the first waypoint at 1.5 units per second and flips its x scale to face
        // it; a waypoint counts as reached within 0.1 units.
        if (nodes.Count > 0)
        {
            AStarNode node = nodes[0];

            transform.position = Vector3.MoveTowards(transform.position, node.pos, 1.5f * Time.deltaTime);
            if (transform.position.x < node.pos.x)
            {
                transform.localScale = new Vector3(5f, 5f, 5f);
            }
            else
            {
                transform.localScale = new Vector3(-5f, 5f, 5f);
            }
            if (Vector3.Distance(transform.position, node.pos) < 0.1f)
            {
                nodes.RemoveAt(0);
                // If the pathfinder returns an empty path, the list stays empty and the character
                // stops moving for good.
                if (nodes.Count <= 0)
                {
                    //随机走到下一个位置
                    nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(transform.position, new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0f)));
                }
            }
        }
    }

    public void InitCharacter(Character data, Vector3 pos)
    {
        transform.position = pos;
        // The random target's x and y are integers from -100 to 99.
        nodes.AddRange(Hotfix.IO.astarManager.AStarFindPath(pos, new Vector3(Random.Range(-100, 100), Random.Range(-100, 100), 0f)));
    }
}
