/*
 * Walks the enemy along a path toward the player, asking PathRequestManager for a fresh path on
 * Enter and then once per second; OnPathFound swaps in each successful path.
 */
using UnityEngine;

public class CZIdle : BaseState
{
    Enemy enemy;
    Vector3[] waypoints;
    int waypointIndex;
    float timeBetweenSearch;

    void Awake()
    {
    }

    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();
        PathRequestManager.RequestPath(go.transform.position, CharacterManager.instance.transform.position, OnPathFound);
        go.GetComponent<Animator>().SetInteger("State", 0);
        timeBetweenSearch = 1.0f;
    }

    public override void Exit(GameObject go)
    {

    }

    public override void UpdateState(GameObject go)
    {
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            // The animator switches to walking only while waypoints remain; Enter resets it to 0.
            if (go.GetComponent<Animator>().GetInteger("State") != 1)
            {
                go.GetComponent<Animator>().SetInteger("State", 1);
            }

            if (enemy.MoveTo(waypoints[waypointIndex]))
            {
                waypointIndex++;
            }
        }

        timeBetweenSearch -= Time.deltaTime;
        if (timeBetweenSearch <= 0.0f)
        {
            timeBetweenSearch = 1.0f;
            PathRequestManager.RequestPath(go.transform.position, CharacterManager.instance.transform.position, OnPathFound);
        }
    }

    public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
    {
        // A failed request keeps the old path and the current position in it.
        if (pathSuccessful)
        {
            waypoints = newPath;
            waypointIndex = 0;
        }
    }


}
