using UnityEngine;

/// <summary>
/// A* 寻路网格上的一个格子
/// </summary>
public class AStarNode
{
    /// <summary>
    /// 格子中心的世界坐标
    /// </summary>
    public Vector3 pos;

    /// <summary>
    /// 格子里有墙（寻路层上的碰撞体），走不过去
    /// </summary>
    public bool wall;

    public AStarNode(Vector3 pos, bool wall)
    {
        this.pos = pos;
        this.wall = wall;
    }
}
