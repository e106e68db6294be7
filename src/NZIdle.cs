/*
 * Stationary idle state for an enemy. On entry it sets animator State 0 and a random timer. Each
 * time the timer runs out, it turns the enemy's view to a random cardinal direction and draws a
 * new timer.
 */
using UnityEngine;

public class NZIdle : BaseState {

    public float idleMinDuration, idleMaxDuration;

    float idleTimer;
    float stuckTimer;
    Enemy enemy;
    Vector3[] directions;

	void Awake () {
	
	}
	
    public override void Enter(GameObject go)
    {
        enemy = go.GetComponent<Enemy>();
        idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
        go.GetComponent<Animator>().SetInteger("State", 0);

        directions = new Vector3[4];
        directions[0] = Vector3.up;
        directions[1] = -Vector3.up;
        directions[2] = -Vector3.right;
        directions[3] = Vector3.right;
    }

    public override void Exit(GameObject go)
    {
        
    }

    public override void UpdateState(GameObject go)
    {
        idleTimer -= Time.deltaTime;
        if (idleTimer <= 0)
        {
            // The integer Random.Range excludes its upper bound, so the index is 0 to 3.
            int index = Random.Range(0, directions.Length);
            enemy.view = directions[index];
            idleTimer = Random.Range(idleMinDuration, idleMaxDuration);
        }
    }
}
