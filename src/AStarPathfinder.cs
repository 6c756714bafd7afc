/*
 * Finds a four-directional path on the GridManager's cell grid between two world positions, using
 * A* with a Manhattan-distance heuristic. FindPath converts both positions to cells and repeatedly
 * expands the open node with the lowest F. When it reaches the target it follows parent links back
 * to build a start-to-target list of cell world positions. It returns null when the grid singleton
 * is missing, when the open list runs out, or when the 1000-iteration budget is used up.
 */
using System.Collections.Generic;
using UnityEngine;

public class AStarPathfinder
{
    /// <summary>
    /// Search record for one cell: g counts steps from the start, h is the Manhattan estimate to
    /// the target, and parent points back toward the start for path rebuilding.
    /// </summary>
    private class Node
    {
        public int x, y;
        public Node parent;
        public int g, h;
        /// <summary>
        /// Computed on each read, so changing g on an open node immediately changes its place in
        /// the next sort.
        /// </summary>
        public int F => g + h;

        public Node(int x, int y, Node parent, int g, int h)
        {
            this.x = x;
            this.y = y;
            this.parent = parent;
            this.g = g;
            this.h = h;
        }
    }

    // Уровень приватности: находится в классе
    private static readonly Vector2Int[] directions =
    {
        new Vector2Int(0, 1), 
        new Vector2Int(1, 0), 
        new Vector2Int(0, -1),
        new Vector2Int(-1, 0), 
    };

    public static List<Vector2> FindPath(Vector2 startPos, Vector2 targetPos)
    {
        GridManager gm = GridManager.Instance;
        if (gm == null)
        {
            Debug.LogError("GridManager instance is null! Cannot calculate path.");
            return null;
        }

        gm.WorldToCell(startPos, out int sx, out int sy);
        gm.WorldToCell(targetPos, out int tx, out int ty);

        // The heuristic is Manhattan distance; for a start at (0,0) and a target at (3,4), h = 3 +
        // 4 = 7.
        Node start = new Node(sx, sy, null, 0, Mathf.Abs(tx - sx) + Mathf.Abs(ty - sy));
        List<Node> open = new List<Node> { start };
        HashSet<(int, int)> closed = new HashSet<(int, int)>();

        int iterations = 1000; // Защита от бесконечного цикла

        while (open.Count > 0 && iterations-- > 0)
        {
            // The open list is re-sorted on every iteration, so the cheapest node is always at
            // index 0; List.Sort is not stable, so ties between equal F values come out in no
            // guaranteed order.
            open.Sort((a, b) => a.F.CompareTo(b.F));
            Node current = open[0];
            open.RemoveAt(0);
            // A cell is closed as soon as it is taken from the open list, so neighbours found
            // later skip it.
            closed.Add((current.x, current.y));

            if (current.x == tx && current.y == ty)
            {
                List<Vector2> path = new List<Vector2>();
                Node temp = current;
                // The walk includes both the start and target cells; if they are the same cell,
                // the path has exactly one point.
                while (temp != null)
                {
                    path.Add(gm.CellToWorld(temp.x, temp.y));
                    temp = temp.parent;
                }

                path.Reverse();
                return path;
            }

            foreach (var dir in directions)
            {
                int nx = current.x + dir.x;
                int ny = current.y + dir.y;

                // IsWalkable returns false outside the grid, so the border stops expansion. The
                // start cell itself is never tested.
                if (!gm.IsWalkable(nx, ny)) continue;
                if (closed.Contains((nx, ny))) continue;

                // Ищем узел в списке без LINQ (используем List.Find)
                Node existing = open.Find(n => n.x == nx && n.y == ny);

                // Every step costs 1, so g is the number of moves taken from the start.
                int gScore = current.g + 1;
                int hScore = Mathf.Abs(tx - nx) + Mathf.Abs(ty - ny);

                if (existing != null)
                {
                    // A shorter route to a cell already in the open list replaces its cost and
                    // parent; h stays the same because the cell has not moved.
                    if (gScore < existing.g)
                    {
                        existing.g = gScore;
                        existing.parent = current;
                    }
                }
                else
                {
                    open.Add(new Node(nx, ny, current, gScore, hScore));
                }
            }
        }

        // The post-decrement in the loop condition drops iterations to -1 once the budget is
        // spent, which separates this case from an open list that simply emptied.
        if (iterations <= 0)
            Debug.LogWarning("A* iteration limit reached! Path not found.");

        return null;
    }
}
