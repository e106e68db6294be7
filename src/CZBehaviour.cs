using System.Collections.Generic;
using UnityEngine;

public class CZBehaviour : MonoBehaviour
{
    // List of possible states
    public enum States { IDLE = 0, CHASE, HIDE, ATTACK, MAX_STATES };
    public CZIdle idle;
    public ChaseState chase;
    public AttackState attack;
    public HideState hide;

    // An array of states for the state machine
    private BaseState[] states;
    public States activeState;

    private Enemy enemyInfo;
    private GameObject player;

    private void Start()
    {
        // Initialize the data oriented design for states
        states = new BaseState[(int)States.MAX_STATES];
        states[(int)States.IDLE] = idle;
        states[(int)States.CHASE] = chase;
        states[(int)States.ATTACK] = attack;
        states[(int)States.HIDE] = hide;

        // The starting state is entered before enemyInfo and player are looked up.
        states[(int)activeState].Enter(gameObject);

        enemyInfo = GetComponent<Enemy>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // main execution loop
    void Update()
    {
        if(GameManager.instance.State == GameManager.GameState.PAUSE)
            return;
        StateConditions();
        states[(int)activeState].UpdateState(gameObject);

        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);
    }

    private void ChangeState(States nextState)
    {
        // Cleanup for old state
        states[(int)activeState].Exit(gameObject);

        // Increment State
        activeState = nextState;

        // Initialize new state
        states[(int)activeState].Enter(gameObject);

        Debug.Log(activeState);
    }

    // Handles event and conditional checks for changing states
    private void StateConditions()
    {
        switch (activeState)
        {
            case States.IDLE:
                {
                    // transitions to chase when the player is within the agents specified view radius
                    if (enemyInfo.WithinView(player))
                    {
                        ChangeState(States.CHASE);
                    }

                } break;
            case States.CHASE:
                {
                    // transitions to Attack state if the player is within the agents specified attack range
                    Vector3 playerPosition = player.transform.position;
                    Vector3 enemyPosition = transform.position;
                    float playerDist = (playerPosition - enemyPosition).sqrMagnitude;

                    // Both checks run in the same frame, so losing sight after entering attack
                    // range switches the state again to idle.
                    if (playerDist < enemyInfo.attackRange*enemyInfo.attackRange)
                    {
                        ChangeState(States.ATTACK);
                    }

                    // transitions back to idle if it loses sight of the player
                    if(chase.LostSight(gameObject))
                    {
                        ChangeState(States.IDLE);
                    }

                } break;
            case States.ATTACK:
                {
                    // returns back to chase state when the player is out of the agents specified range
                    Vector3 playerPosition = player.transform.position;
                    Vector3 enemyPosition = transform.position;
                    float playerDist = (playerPosition - enemyPosition).sqrMagnitude;

                    // Squared distances compare against attack range without a square root.
                    if (playerDist > enemyInfo.attackRange*enemyInfo.attackRange)
                    {
                        ChangeState(States.CHASE);
                    }

                } break;
            case States.HIDE:
                {
                    // end of the agents hiding cooldown
                    if(hide.HideTimer < 0)
                    {
                        ChangeState(States.IDLE);
                    }

                } break;
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        Debug.Log("Collided");
        // Hiding re-enters every frame the enemy stays inside a room light, so Enter runs
        // repeatedly.
        if (collider.tag == "RoomLight")
        {
            ChangeState(States.HIDE);
        }
    }


}
