/*
 * Builds a width-by-height walkability map once in Awake by probing each cell's point with a
 * circle against obstacleLayer. It also converts between world positions and integer cell indices
 * for the pathfinder. Cell (x,y) sits at world (x*cellSize, y*cellSize), so the grid starts at the
 * world origin no matter where this object is placed.
 */
using UnityEngine;

public class GridManager : MonoBehaviour
{
    public static GridManager Instance;

    public int width = 20;
    public int height = 20;
    public float cellSize = 0.5f;

    public LayerMask obstacleLayer;

    private bool[,] walkable;

    void Awake()
    {
        // Each Awake overwrites the static reference, so the last grid to wake is the one the
        // pathfinder uses.
        Instance = this;
        walkable = new bool[width, height];
        GenerateGrid();
    }

    void GenerateGrid()
    {
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Vector2 worldPos = new Vector2(
                    x * cellSize,
                    y * cellSize
                );

                // A radius of 0.45 cells (0.225 units at the default 0.5) gives a diameter under
                // one cell, so only colliders within that distance of this cell's point block it.
                bool blocked = Physics2D.OverlapCircle(
                    worldPos,
                    cellSize * 0.45f,
                    obstacleLayer
                );

                // Computed once; obstacles that move later are not reflected in the map.
                walkable[x, y] = !blocked;
            }
        }
    }

    public bool IsWalkable(int x, int y)
    {
        if (x < 0 || y < 0 || x >= width || y >= height)
            return false;

        return walkable[x, y];
    }

    public Vector2 CellToWorld(int x, int y)
    {
        return new Vector2(
            x * cellSize,
            y * cellSize
        );
    }

    public void WorldToCell(Vector2 pos, out int x, out int y)
    {
        // Flooring maps 0.74 to cell 1 at size 0.5 (CellToWorld gives back 0.5), and a negative
        // coordinate such as -0.1 maps to -1, which IsWalkable rejects.
        x = Mathf.FloorToInt(pos.x / cellSize);
        y = Mathf.FloorToInt(pos.y / cellSize);
    }
}
