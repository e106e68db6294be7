/*
 * Builds a flat node array on Awake that tiles a rectangle centred on the object's position. A
 * node is marked unwalkable when a 2D circle at its centre overlaps a collider on unwalkableMask.
 * Cells are stored row by row, so (x, y) lives at index y * columns + x, and neighbour and
 * world-point lookups both rely on that layout.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour
{
    public bool displayGrid;

    public LayerMask unwalkableMask;

    public Vector2 gridWorldSize;

    public float nodeRadius;

    private Node[] grid;

    private float nodeDiameter;

    private Vector2 gridSize;

    private void Awake()
    {
        nodeDiameter = nodeRadius * 2;

        // Rounding picks the cell count: width 10 with radius 0.5 gives diameter 1 and 10 columns,
        // and width 10.4 also gives 10, so the cells may not exactly fill the rectangle.
        gridSize.x = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSize.y = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);

        CreateGrid();
    }



    public int MaxSize
    {
        get
        {
            return (int)(gridSize.x * gridSize.y);
        }
    }

    void CreateGrid()
    {
        grid = new Node[(int)(gridSize.x * gridSize.y)];

        Vector3 worldBottomLeft = transform.position - Vector3.right * gridWorldSize.x * 0.5f - Vector3.up * gridWorldSize.y * 0.5f;

        for (int y = 0; y < gridSize.y; ++y)
        {
            for (int x = 0; x < gridSize.x; ++x)
            {
                // Each centre is one radius in from the bottom-left corner, so cell (0, 0) with
                // radius 0.5 sits at corner + (0.5, 0.5).
                Vector3 worldPoint = worldBottomLeft + Vector3.right * (x * nodeDiameter + nodeRadius) + Vector3.up * (y * nodeDiameter + nodeRadius);

                // Only colliders with z between -2 and 2 count as blocking.
                bool walkable = !Physics2D.OverlapCircle(worldPoint, nodeRadius, unwalkableMask, -2f, 2f);
                
                // Find node base on id
                grid[(int)(y * gridSize.x + x)] = new Node(walkable, worldPoint, (int)(y * gridSize.x) + x, x, y);
            }
        }
    }

    public List<Node> GetNeighbours(Node node)
    {
        List<Node> neighbours = new List<Node>();

        for (int x = -1; x <= 1; ++x)
        {
            for (int y = -1; y <= 1; ++y)
            {
                // Checks the eight surrounding cells, diagonals included; the bounds test leaves
                // three for a corner cell and five for an edge cell.
                if (x == 0 && y == 0)
                    continue;

                int checkX = node.gridX + x;
                int checkY = node.gridY + y;

                if (checkX >= 0 && checkX < gridSize.x && checkY >= 0 && checkY < gridSize.y)
                {
                    neighbours.Add(grid[(int)(checkY * gridSize.x) + checkX]);
                }
            }
        }
        return neighbours;
    }

    public Node NodeFromWorldPoint(Vector3 worldPosition)
    {
        // Measured from transform.position, where the grid was built. The position must lie
        // inside the grid rectangle. Example: centred at the origin with width 20 and x 5,
        // percentX = (5 + 10) / 20 = 0.75.
        float percentX = (worldPosition.x - transform.position.x + gridWorldSize.x * 0.5f) / gridWorldSize.x;
        float percentY = (worldPosition.y - transform.position.y + gridWorldSize.y * 0.5f) / gridWorldSize.y;

        // Truncation maps the fraction to a cell: with 20 columns, 0.75 gives column 15.
        int x = (int)(gridSize.x * percentX);
        int y = (int)(gridSize.y * percentY);

        // Find node by ID
        return grid[(int)(y * gridSize.x + x)];
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector2(gridWorldSize.x, gridWorldSize.y));
        // grid stays null until Awake has run, such as in the editor outside play mode.
        if (grid != null && displayGrid)
        {
            foreach (Node n in grid)
            {
                Gizmos.color = (n.walkable) ? Color.green : Color.red;
                Gizmos.DrawCube(n.worldPosition, Vector3.one * (nodeDiameter - 0.05f));
            }
        }
    }
}
