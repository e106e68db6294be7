/*
 * Holds one grid cell's walkability, world centre and grid position, together with the costs,
 * parent link and heap slot that a path search writes into it. CompareTo orders nodes for the
 * heap.
 */
using UnityEngine;

public class Node : IHeapItem<Node>
{
    public bool walkable;

    public Vector3 worldPosition;

    public int gridX;

    public int gridY;

    public int gridID;

    public int gCost;

    public int hCost;

    public Node parent;

    private int heapIndex;

    public Node(bool _walkable, Vector3 _worldPosition, int _gridID, int _gridX, int _gridY)
    {
        walkable = _walkable;
        worldPosition = _worldPosition;

        gridID = _gridID;
        gridX = _gridX;
        gridY = _gridY;
    }

    public int fCost
    {
        get
        {
            return gCost + hCost;
        }
    }

    public int HeapIndex
    {
        get
        {
            return heapIndex;
        }
        set
        {
            heapIndex = value;
        }
    }

    public int CompareTo(Node nodeToCompare)
    {
        int compare = fCost.CompareTo(nodeToCompare.fCost);

        if (compare == 0)
        {
            compare = hCost.CompareTo(nodeToCompare.hCost);
        }

        // Negated so lower cost ranks higher: fCost 30 against 40 returns 1, and equal fCost falls
        // back to the lower hCost.
        return -compare;
    }
}
