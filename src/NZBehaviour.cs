/*
 * Runs an enemy's state machine. Each frame, unless the game is paused, StateConditions decides
 * transitions, the active state's UpdateState runs, and the enemy's view is passed to the
 * animator. The five inspector-assigned states sit in an array indexed by States, so enum order
 * must match the array slots. A lit flashlight aimed at the enemy forces COWER from any state but
 * HIDE, and a RoomLight trigger forces HIDE. Other transitions are range and timer checks;
 * ChangeState calls Exit on the old state before Enter on the new one.
 */
using UnityEngine;

public class NZBehaviour : MonoBehaviour {

    public enum States
    {
        IDLE,
        CHASE,
        COWER,
        HIDE,
        ATTACK,
        /// <summary>
        /// A count that sizes the states array, not a real state.
        /// </summary>
        MAX_STATES
    }

    public NZIdle idle;
    public ChaseState chase;
    public CowerState cower;
    public AttackState attack;
    public HideState hide;

    BaseState[] states;
    public States activeState;

    Enemy enemyInfo;
    GameObject player;

    void Start()
    {
        states = new BaseState[(int)States.MAX_STATES];
        states[(int)States.IDLE] = idle;
        states[(int)States.CHASE] = chase;
        states[(int)States.COWER] = cower;
        states[(int)States.ATTACK] = attack;
        states[(int)States.HIDE] = hide;

        // Only the starting state gets Enter here; later states enter through ChangeState.
        states[(int)activeState].Enter(gameObject);
        enemyInfo = GetComponent<Enemy>();

        player = GameObject.FindGameObjectWithTag("Player");

    }

    void Update()
    {
        if (GameManager.instance.State == GameManager.GameState.PAUSE)
        {
            return;
        }

        StateConditions();
        states[(int)activeState].UpdateState(gameObject);

        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);
    }

    void ChangeState(States nextState)
    {
        states[(int)activeState].Exit(gameObject);
        activeState = nextState;
        states[(int)activeState].Enter(gameObject);
        Debug.Log(activeState);
    }

    void StateConditions()
    {
        Vector3 direction = transform.position - player.transform.position;
        float radius = player.GetComponent<FieldOfView>().currentViewRadius;
        // Cower needs battery above 0, not hiding, the flashlight on, and the enemy within the
        // current view radius. The distance is compared squared to skip a square root.
        if (CharacterManager.instance.batteryLife > 0 && activeState != States.HIDE
            && CharacterManager.instance.flashLightOn == true
            && direction.sqrMagnitude <= radius * radius)
        {
            float angle = player.GetComponent<FieldOfView>().viewAngle;

            // The enemy must lie within half the view angle of where the player faces (with a
            // 90-degree view, within 45 degrees). The negative dot product means the enemy's view
            // points back toward the player.
            if (Vector2.Angle(CharacterManager.instance.direction, direction.normalized) <= angle * 0.5f
            && Vector2.Dot(CharacterManager.instance.direction, GetComponent<Enemy>().view) < 0.0f)
            {
                // Cast from the player along its facing; the first collider hit must be this
                // enemy, so anything in between blocks the light.
                RaycastHit2D contactPoint = Physics2D.Raycast(player.transform.position, CharacterManager.instance.direction, radius);
                if (contactPoint && contactPoint.collider.gameObject == gameObject)
                {
                    if (activeState != States.COWER)
                    {
                        ChangeState(States.COWER);
                    }
                    // Refreshed on every frame the beam stays on the enemy, so the cower countdown
                    // restarts while it is lit.
                    cower.cowerTimer = GetComponent<Enemy>().cowerDuration;
                    GetComponent<Enemy>().view = (player.transform.position - transform.position).normalized;
                }
            }
        }

        switch (activeState)
        {
            case States.IDLE:
                if (enemyInfo.WithinView(player))
                {
                    ChangeState(States.CHASE);
                }
                break;

            case States.CHASE:
                Vector3 playerPos = player.transform.position;
                Vector3 enemyPos = transform.position;

                float sqrDistance = (playerPos - enemyPos).sqrMagnitude;
                // Squared comparison: an attackRange of 2 compares against 4.
                if (sqrDistance < enemyInfo.attackRange * enemyInfo.attackRange)
                {
                    ChangeState(States.ATTACK);
                }

                // This is also checked in a frame that just switched to ATTACK; if sight is lost,
                // the enemy leaves ATTACK and ends the frame in IDLE.
                if (chase.LostSight(transform.gameObject))
                {
                    ChangeState(States.IDLE);
                }
                break;

            case States.COWER:
                if (cower.cowerTimer < 0.0f)
                {
                    ChangeState(States.IDLE);
                }
                break;

            case States.ATTACK:
                Vector3 playerPosAtk = player.transform.position;
                Vector3 enemyPosAtk = transform.position;

                float sqrDistanceAtk = (playerPosAtk - enemyPosAtk).sqrMagnitude;
                if (sqrDistanceAtk > enemyInfo.attackRange * enemyInfo.attackRange)
                { 
                    ChangeState(States.CHASE);
                }
                break;

            case States.HIDE:
                if (hide.HideTimer < 0.0f)
                {
                    ChangeState(States.IDLE);
                }
                break;
        }
    }

  /// <summary>
  /// Fires on every physics step while overlapping and skips the pause check. HIDE is re-entered
  /// each time, resetting hideTimer, so the timer only runs down after the enemy leaves the
  /// trigger.
  /// </summary>
  void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.tag == "RoomLight")
        {
            ChangeState(States.HIDE);
        }
    }
}
