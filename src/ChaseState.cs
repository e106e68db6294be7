/*
 * Chases the player by requesting a path on Enter and stepping through its waypoints in
 * UpdateState, advancing when Enemy.MoveTo reports arrival. LostSight also refreshes the path
 * whenever the player is in direct line, so the path keeps tracking a visible player.
 */
using UnityEngine;

public class ChaseState : BaseState 
{
    GameObject player;
    Enemy enemy;

    Vector3[] waypoints;
    int waypointIndex;

    public override void Enter(GameObject go)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = go.GetComponent<Enemy>();
        PathRequestManager.RequestPath(go.transform.position, player.transform.position, OnPathFound);
        go.GetComponent<Animator>().SetInteger("State", 1);
    }

    public override void Exit(GameObject go)
    {
        
    }

    public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
    {
        if (pathSuccessful)
        {
            waypoints = newPath;
            waypointIndex = 0;
        }
    }

    public override void UpdateState(GameObject go)
    {
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            if (enemy.MoveTo(waypoints[waypointIndex]))
            {
                waypointIndex++;
            }
        }
    }

    public bool LostSight(GameObject go)
    {
        Vector3 toTarget = player.transform.position - go.transform.position;
        // No mask and no length: a miss means nothing stands between, so it counts as a direct line.
        RaycastHit2D hit = Physics2D.Raycast(go.transform.position, toTarget.normalized);

        // While the player is visible, a new path is requested on each call, and the state never
        // reports lost sight.
        if (!hit || hit.transform.tag == "Player")
        {
            PathRequestManager.RequestPath(go.transform.position, player.transform.position, OnPathFound);
            return false;
        }

        // Once blocked, the enemy keeps following the remaining waypoints to the last known
        // position and reports lost sight only when they run out or no path has arrived.
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            return false;
        }

        return true;
    }

    void OnDrawGizmos()
    {
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            Gizmos.color = Color.black;
            // Draws the whole path, including waypoints already passed.
            Gizmos.DrawCube(waypoints[0], Vector3.one * 0.5f);
            for (int i = 1; i < waypoints.Length; i++)
            {
                Gizmos.DrawCube(waypoints[i], Vector3.one * 0.5f);
                Gizmos.DrawLine(waypoints[i - 1], waypoints[i]);
            }
        }
    }


}
