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
    /// 格子在网格里的列
    /// </summary>
    public int x;

    /// <summary>
    /// 格子在网格里的行
    /// </summary>
    public int y;

    /// <summary>
    /// 格子里有墙（寻路层上的碰撞体），走不过去
    /// </summary>
    public bool wall;

    public AStarNode(int x, int y, Vector3 pos, bool wall)
    {
        this.x = x;
        this.y = y;
        this.pos = pos;
        this.wall = wall;
    }
}
