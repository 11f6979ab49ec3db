/*
 * Finds 2D grid paths with A*. InitManager sets the cell size, wall layer and movement rules,
 * measures the map object's bounds and clears the cell cache. AStarFindPath maps both endpoints to
 * cell indices and searches a box that covers the map, both endpoints and a margin. GetNode
 * creates each cell on first use, tests its centre once against the wall layer and caches it by
 * packed key, so InitManager must run again after walls change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// A* 寻路管理器：在地图物体的范围上铺一张方格网，寻路层上有碰撞体的格子是墙。
    /// 格子在第一次用到时用 Physics2D.OverlapPointAll 查墙并记下，InitManager 时清空重来。
    /// 起点或终点在地图范围外时，网格向外延伸到能包住它们。
    /// </summary>
    public class AStarManager : MonoBehaviour
    {
        /// <summary>
        /// 寻路时网格在地图范围（以及起点、终点）之外多铺出的宽度，世界单位
        /// </summary>
        private const float Margin = 5f;

        /// <summary>
        /// Cost of a diagonal step in cell units, against 1 for a straight step, matching
        /// Heuristic.
        /// </summary>
        private static readonly float Sqrt2 = (float)Math.Sqrt(2);

        /// <summary>
        /// 格子的边长
        /// </summary>
        private float nodeSize = 0.25f;

        /// <summary>
        /// 墙所在的层
        /// </summary>
        private int layerMask;

        /// <summary>
        /// 可以斜着走（8 个方向），否则只走上下左右
        /// </summary>
        private bool diagonal = true;

        /// <summary>
        /// 斜着走时不切墙角：旁边两格都不是墙才能斜走
        /// </summary>
        private bool avoidCorner = true;

        /// <summary>
        /// 网格原点（0 列 0 行格子的中心）
        /// </summary>
        private Vector2 origin;

        /// <summary>
        /// 地图范围的格子下标
        /// </summary>
        private int minX, minY, maxX, maxY;

        /// <summary>
        /// 查过的格子
        /// </summary>
        private Dictionary<long, AStarNode> nodes = new Dictionary<long, AStarNode>();

        /// <summary>
        /// 按地图物体铺网格
        /// </summary>
        /// <param name="nodeSize">格子的边长</param>
        /// <param name="layerMask">墙所在的层</param>
        /// <param name="diagonal">可以斜着走</param>
        /// <param name="avoidCorner">斜着走时不切墙角</param>
        /// <param name="map">地图物体：它和它的子物体（以及子物体上的方形碰撞体）所占的范围就是地图范围</param>
        /// <param name="scale">地图范围以中心为准放大的倍数</param>
        public void InitManager(float nodeSize, int layerMask, bool diagonal, bool avoidCorner, GameObject map, float scale = 1)
        {
            // A non-positive size falls back to 0.25, so the cell maths never divides by zero.
            this.nodeSize = nodeSize > 0 ? nodeSize : 0.25f;
            this.layerMask = layerMask;
            this.diagonal = diagonal;
            this.avoidCorner = avoidCorner;
            nodes.Clear();

            Vector2 min, max;
            MapArea(map, out min, out max);
            Vector2 center = new Vector2((min.x + max.x) / 2, (min.y + max.y) / 2);
            // Scale stretches the area about its centre; for example min (0,0), max (4,2) and
            // scale 2 give min (-2,-1) and max (6,3).
            Vector2 half = new Vector2((max.x - min.x) / 2 * scale, (max.y - min.y) / 2 * scale);
            min = center - half;
            max = center + half;

            // Cell (0,0) is centred on the lower-left corner of the scaled area, so the map spans
            // cells 0..maxX by 0..maxY; for example a width of 8 with size 0.25 gives maxX 32.
            origin = min;
            minX = 0;
            minY = 0;
            maxX = CellX(max.x);
            maxY = CellY(max.y);
        }

        /// <summary>
        /// 从 from 走到 to 要经过的格子（不含起点所在的格子，最后一个是终点所在的格子）；走不到时为空
        /// </summary>
        public List<AStarNode> AStarFindPath(Vector3 from, Vector3 to)
        {
            List<AStarNode> path = new List<AStarNode>();
            // Rounding puts each point in the cell whose centre lies within half a cell of it.
            int sx = CellX(from.x), sy = CellY(from.y);
            int tx = CellX(to.x), ty = CellY(to.y);
            AStarNode goal = GetNode(tx, ty);
            // A goal cell that is a wall cannot be reached, so the search is skipped.
            if (goal.wall)
            {
                return path;
            }
            // In the same cell the path is just the goal cell, so an empty result only ever means
            // there is no route.
            if (sx == tx && sy == ty)
            {
                path.Add(goal);
                return path;
            }

            // 这次寻路的范围：地图范围加上起点、终点，再向外多铺一圈
            int margin = (int)Math.Ceiling(Margin / nodeSize);
            // With size 0.25 the 5-unit margin is 20 cells on each side, which leaves room to
            // route around walls at the map edge.
            int loX = Math.Min(minX, Math.Min(sx, tx)) - margin;
            int loY = Math.Min(minY, Math.Min(sy, ty)) - margin;
            int hiX = Math.Max(maxX, Math.Max(sx, tx)) + margin;
            int hiY = Math.Max(maxY, Math.Max(sy, ty)) + margin;

            long start = Key(sx, sy), end = Key(tx, ty);
            // Ordered by cost so far plus heuristic. A cell can sit in the queue several times,
            // and the closed check below drops the stale copies.
            PriorityQueue<long, float> open = new PriorityQueue<long, float>();
            Dictionary<long, float> cost = new Dictionary<long, float>();
            Dictionary<long, long> parent = new Dictionary<long, long>();
            HashSet<long> closed = new HashSet<long>();
            cost[start] = 0;
            open.Enqueue(start, Heuristic(sx, sy, tx, ty));

            while (open.Count > 0)
            {
                long key = open.Dequeue();
                if (!closed.Add(key))
                {
                    continue;
                }
                if (key == end)
                {
                    // Follows parent links back from the goal and stops at the start, which is
                    // left out. Every key met here is in nodes, because GetNode ran for each cell
                    // before it was queued.
                    for (long k = end; k != start; k = parent[k])
                    {
                        path.Add(nodes[k]);
                    }
                    path.Reverse();
                    return path;
                }

                int x = (int)(key >> 32), y = (int)key;
                for (int dx = -1; dx <= 1; dx++)
                {
                    for (int dy = -1; dy <= 1; dy++)
                    {
                        if (dx == 0 && dy == 0)
                        {
                            continue;
                        }
                        bool slant = dx != 0 && dy != 0;
                        if (slant && !diagonal)
                        {
                            continue;
                        }
                        int nx = x + dx, ny = y + dy;
                        // Keeps the search inside this call's box, so an unreachable goal ends
                        // with an empty queue instead of running forever.
                        if (nx < loX || nx > hiX || ny < loY || ny > hiY)
                        {
                            continue;
                        }
                        long next = Key(nx, ny);
                        if (closed.Contains(next) || GetNode(nx, ny).wall)
                        {
                            continue;
                        }
                        // Blocks squeezing diagonally past a wall corner: both orthogonal
                        // neighbours must be open.
                        if (slant && avoidCorner && (GetNode(x + dx, y).wall || GetNode(x, y + dy).wall))
                        {
                            continue;
                        }
                        float g = cost[key] + (slant ? Sqrt2 : 1f);
                        float old;
                        // Only a strictly cheaper route replaces the recorded cost and parent.
                        if (cost.TryGetValue(next, out old) && old <= g)
                        {
                            continue;
                        }
                        cost[next] = g;
                        parent[next] = key;
                        open.Enqueue(next, g + Heuristic(nx, ny, tx, ty));
                    }
                }
            }
            return path;
        }

        /// <summary>
        /// 地图物体和它的子物体所占的范围；没有地图时是原点
        /// </summary>
        private static void MapArea(GameObject map, out Vector2 min, out Vector2 max)
        {
            min = Vector2.zero;
            max = Vector2.zero;
            if (map == null)
            {
                return;
            }
            // Starts from the map's own position, then grows to cover every child transform
            // position and the two opposite corners of every box collider.
            min = max = map.transform.position;
            foreach (Transform t in map.GetComponentsInChildren<Transform>())
            {
                Grow(ref min, ref max, t.position);
            }
            foreach (BoxCollider2D box in map.GetComponentsInChildren<BoxCollider2D>())
            {
                // For example position (10,0), offset 0, size (2,2) and scale 1 give corners
                // (9,-1) and (11,1).
                Vector3 p = box.transform.position, s = box.transform.lossyScale;
                Grow(ref min, ref max, new Vector2(p.x + (box.offset.x - box.size.x / 2) * s.x, p.y + (box.offset.y - box.size.y / 2) * s.y));
                Grow(ref min, ref max, new Vector2(p.x + (box.offset.x + box.size.x / 2) * s.x, p.y + (box.offset.y + box.size.y / 2) * s.y));
            }
        }

        private static void Grow(ref Vector2 min, ref Vector2 max, Vector2 p)
        {
            min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
            max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
        }

        private int CellX(float x)
        {
            return (int)Math.Round((x - origin.x) / nodeSize);
        }

        private int CellY(float y)
        {
            return (int)Math.Round((y - origin.y) / nodeSize);
        }

        /// <summary>
        /// Packs x into the high 32 bits and y into the low 32. The uint cast keeps a negative y
        /// from sign-extending over x, so (1,-1) and (0,-1) stay distinct keys.
        /// </summary>
        private static long Key(int x, int y)
        {
            return ((long)x << 32) | (uint)y;
        }

        /// <summary>
        /// 格子，第一次用到时查它的中心上有没有墙
        /// </summary>
        private AStarNode GetNode(int x, int y)
        {
            long key = Key(x, y);
            AStarNode node;
            if (!nodes.TryGetValue(key, out node))
            {
                Vector3 pos = new Vector3(origin.x + x * nodeSize, origin.y + y * nodeSize, 0);
                // A zero mask means there are no walls at all, and the physics query is skipped.
                bool wall = layerMask != 0 && Physics2D.OverlapPointAll(pos, layerMask).Length > 0;
                node = new AStarNode(pos, wall);
                nodes[key] = node;
            }
            return node;
        }

        /// <summary>
        /// 到终点的估计距离：斜走时为八方向距离，否则为曼哈顿距离
        /// </summary>
        private float Heuristic(int x, int y, int tx, int ty)
        {
            // For example dx 3 and dy 1 with diagonals give 3 + 0.414 = 3.414, the cost of one
            // diagonal step and two straight steps.
            int dx = Math.Abs(tx - x), dy = Math.Abs(ty - y);
            if (!diagonal)
            {
                return dx + dy;
            }
            return Math.Max(dx, dy) + (Sqrt2 - 1) * Math.Min(dx, dy);
        }
    }
}
