/*
 * Patrol state for an enemy. On entry it requests a path to the current patrol point, then follows
 * the returned waypoints through Enemy.MoveTo. At the end it waits a random idle time, then moves
 * on to the next patrol point in a loop. Paths arrive through the OnPathFound callback, and
 * UpdateState does nothing until the first one arrives. Animator State is 1 while walking and 0
 * while waiting.
 */
using UnityEngine;

public class IdleState : BaseState
{
    public Transform[] patrolPoints;
    public float idleMinDuration, idleMaxDuration;

    float idleTimer;
    float stuckTimer;
    int patrolIndex;
    /// <summary>
    /// patrolIndex is not reset in Enter, so re-entering this state resumes the same patrol point.
    /// </summary>
    public int PatrolIndex { get { return patrolIndex; } }

    Enemy enemy;
    Vector3[] waypoints;
    int waypointIndex;

    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();

        // Needs at least one patrol point, since it indexes patrolPoints directly.
        PathRequestManager.RequestPath(go.transform.position, patrolPoints[patrolIndex].position, OnPathFound);
        idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
        go.GetComponent<Animator>().SetInteger("State", 0);
    }

    public override void Exit(GameObject go)
    {
        
    }

    public override void UpdateState(GameObject go)
    {
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            if (go.GetComponent<Animator>().GetInteger("State") != 1)
            {
                go.GetComponent<Animator>().SetInteger("State", 1);
            }

            // A true result advances to the next waypoint and clears the stuck timer.
            if (enemy.MoveTo(waypoints[waypointIndex]))
            {
                stuckTimer = 0.0f;
                waypointIndex++;
            }
            else
            {
                stuckTimer += Time.deltaTime;
                // stuckTimer is only cleared on reaching a waypoint, so once it passes 30 seconds
                // a new path request goes out every frame until MoveTo succeeds.
                if (stuckTimer > 30.0f)
                {
                    PathRequestManager.RequestPath(go.transform.position, patrolPoints[patrolIndex].position, OnPathFound);    
                }
            }
        }
        else if (waypoints != null && waypointIndex >= waypoints.Length)
        {
            idleTimer -= Time.deltaTime;

            if (go.GetComponent<Animator>().GetInteger("State") != 0)
            {
                go.GetComponent<Animator>().SetInteger("State", 0);
            }

            if (idleTimer < 0.0f)
            {
                // Wraps around: with 3 patrol points, index 2 goes back to 0.
                patrolIndex = (patrolIndex + 1) % patrolPoints.Length;
                PathRequestManager.RequestPath(go.transform.position, patrolPoints[patrolIndex].position, OnPathFound);
                idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
            }
        }

    }

    /// <summary>
    /// A failed request leaves the previous path and index as they were; a success restarts at the
    /// first waypoint of the new path.
    /// </summary>
    public void OnPathFound(Vector3[] newPath, bool pathSuccessful)
    {
        if (pathSuccessful)
        {
            waypoints = newPath;
            waypointIndex = 0;
        }
    }

    /// <summary>
    /// While a path is being followed, draws each waypoint as a half-unit cube and joins
    /// consecutive waypoints with lines.
    /// </summary>
    void OnDrawGizmos()
    {
        if (waypoints != null && waypointIndex < waypoints.Length)
        {
            Gizmos.color = Color.black;

            int i = 1;

            Gizmos.DrawCube(waypoints[0], Vector3.one * 0.5f);

            for (; i < waypoints.Length; i++)
            {
                Gizmos.DrawCube(waypoints[i], Vector3.one * 0.5f);
                Gizmos.DrawLine(waypoints[i - 1], waypoints[i]);
            }
        }
    }
}
