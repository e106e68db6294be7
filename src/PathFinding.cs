using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// A* search over the Grid on the same object. The result is always reported to PathRequestManager,
/// with an empty array on failure.
/// </summary>
public class PathFinding : MonoBehaviour
{
    Transform seeker, target;

    PathRequestManager requestManager;

    Grid grid;

    void Awake()
    {
        grid = GetComponent<Grid>();
        requestManager = GetComponent<PathRequestManager>();
    }

    public void StartFindPath(Vector3 startPos, Vector3 targetPos)
    {
        StartCoroutine(FindPath(startPos, targetPos));
    }

    IEnumerator FindPath(Vector3 startPos, Vector3 targetPos)
    {
        Stopwatch sw = new Stopwatch();

        sw.Start();

        Vector3[] waypoints = new Vector3[0];
        bool pathSuccess = false;

        Node startNode = grid.NodeFromWorldPoint(startPos);
        Node targetNode = grid.NodeFromWorldPoint(targetPos);

        // If either end is unwalkable the search is skipped, and failure is reported with no
        // waypoints.
        if (startNode.walkable && targetNode.walkable)
        {
            Heap<Node> openSet = new Heap<Node>(grid.MaxSize);
            HashSet<Node> closedSet = new HashSet<Node>();
            openSet.Add(startNode);

            while (openSet.Count > 0)
            {
                Node currentNode = openSet.RemoveFirst();

                closedSet.Add(currentNode);

                // Reach destination
                if(currentNode == targetNode)
                {
                    sw.Stop();

                    pathSuccess = true;

                    break;
                }

                foreach (Node neighbour in grid.GetNeighbours(currentNode))
                {
                    if (!neighbour.walkable || closedSet.Contains(neighbour))
                        continue;

                    // Calculate the movement cost to neighbour travel
                    int newMovementCostToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);

                    // If new path to neighbour is shorter then old one or is not in the open list
                    if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                    {
                        // set the neighbour gCost to new path
                        neighbour.gCost = newMovementCostToNeighbour;
                        // neighbour hCost to distance from target node
                        neighbour.hCost = GetDistance(neighbour, targetNode);
                        // set the node to its parent
                        neighbour.parent = currentNode;

                        // if the neighbour not in the open list, add it inside of
                        if (!openSet.Contains(neighbour))
                        {
                            openSet.Add(neighbour);
                        }
                        else
                        {
                            // gCost only decreases here, so the node's heap position has to be
                            // updated.
                            openSet.UpdateItem(neighbour);
                        }
                    }
                }
            }
        }

        // Prepare waypoint
        yield return null;

        // Check is the path is success
        if(pathSuccess)
        {
            waypoints = RetracePath(startNode, targetNode);
        }

        requestManager.FinishedProcessingPath(waypoints, pathSuccess);
    }

    // retrace the path
    Vector3[] RetracePath(Node startNode, Node endNode)
    {
        List<Node> path = new List<Node>();

        Node currentNode = endNode;

        // Sets the node its parent until reach the start node
        // Store the ending node
        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }
        // The start closes the list, so the first step's direction can be measured.
        path.Add(startNode);

        Vector3[] waypoints = SimplifyPath(path);

        // Reversed so the waypoints run from start to target.
        System.Array.Reverse(waypoints);

        return waypoints;

    }

    // Create simplified route that also points
    Vector3[] SimplifyPath(List<Node> path)
    {
        List<Vector3> waypoints = new List<Vector3>();

        Vector2 directionOld = Vector2.zero;

        // Adds the target, then a point only where the step direction changes. Straight runs
        // collapse to their turning cells; the start is left out.
        for (int i = 1; i < path.Count; ++i)
        {

            Vector2 directionNew = new Vector2(path[i - 1].gridX - path[i].gridX, path[i - 1].gridY - path[i].gridY);

            if (directionNew != directionOld)
            {
                waypoints.Add(path[i - 1].worldPosition);
            }
            directionOld = directionNew;
        }
        return waypoints.ToArray();
    }

    /// <summary>
    /// A straight step costs 10 and a diagonal step costs 14, close to 10 times the square root of
    /// 2. Example: dx 5 and dy 2 give 14 * 2 + 10 * 3 = 58.
    /// </summary>
    int GetDistance(Node nodeA, Node nodeB)
    {
        int dstX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int dstY = Mathf.Abs(nodeA.gridY - nodeB.gridY);

        if (dstX > dstY)
            return 14 * dstY + 10 * (dstX - dstY);
        else
            return 14 * dstX + 10 * (dstY - dstX);
    }
}
