/*
 * Drives a boss through idle, ramp and cower states kept in an array indexed by the States enum.
 * Each unpaused frame StateConditions may switch state, then the active state updates and the
 * Enemy's view feeds the animator. Light on the boss forces cower. Idle turns to ramp when the
 * player is in view, cower returns to idle when its timer runs out, and ramp otherwise ends in
 * OnCollisionEnter2D.
 */
using UnityEngine;

public class BossBehaviour : MonoBehaviour {

    public enum States { IDLE = 0, RAMP, COWER, MAX_STATES };
    public IdleState idle;
    public CowerState cower;
    public RampState ramp;

    private BaseState[] states;
    public States activeState;

    private Enemy enemyInfo;
    private GameObject player;

    private void Start()
    {
        // MAX_STATES sizes the array, so each enum value before it maps to one slot; a new state
        // needs an enum entry and an assignment here.
        states = new BaseState[(int)States.MAX_STATES];
        states[(int)States.IDLE] = idle;
        states[(int)States.RAMP] = ramp;
        states[(int)States.COWER] = cower;

        states[(int)activeState].Enter(gameObject);

        enemyInfo = GetComponent<Enemy>();
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.State == GameManager.GameState.PAUSE)
            return;

        StateConditions();
        states[(int)activeState].UpdateState(gameObject);

        GetComponent<Animator>().SetFloat("ViewX", enemyInfo.view.x);
        GetComponent<Animator>().SetFloat("ViewY", enemyInfo.view.y);
    }

    private void ChangeState(States nextState)
    {
        print(nextState);
        // Cleanup for old state
        states[(int)activeState].Exit(gameObject);

        // Increment State
        activeState = nextState;

        states[(int)activeState].Enter(gameObject);
    }

    // Swap states based on events
    private void StateConditions()
    {
        Vector3 toTarget = transform.position - player.transform.position;
        float radius = player.GetComponent<FieldOfView>().currentViewRadius;

        // Cheapest checks come first: battery left, light on, and distance within the light radius
        // compared squared, so radius 3 allows sqrMagnitude up to 9.
        if (CharacterManager.instance.batteryLife > 0 && CharacterManager.instance.flashLightOn && toTarget.sqrMagnitude <= radius * radius)
        {
            float angle = player.GetComponent<FieldOfView>().viewAngle;

            // The boss must lie within half the light's cone angle (90 gives 45 degrees each
            // side), and a negative dot means it faces against the light's direction, into the
            // beam.
            if (Vector2.Angle(CharacterManager.instance.direction, toTarget.normalized) <= angle * 0.5f 
                && Vector2.Dot(CharacterManager.instance.direction, GetComponent<Enemy>().view) < 0)
            {
                // This check makes sure the flashlight actually reaches this enemy
                RaycastHit2D hit = Physics2D.Raycast(player.transform.position, CharacterManager.instance.direction, radius);
                if (hit && hit.collider.gameObject == this.gameObject)
                {
                    if (activeState != States.COWER)
                    {
                        ChangeState(States.COWER);
                    }

                    // Refreshed on every frame the light holds, so cowering lasts until
                    // cowerDuration after the beam leaves; the view is turned to face the player.
                    cower.cowerTimer = GetComponent<Enemy>().cowerDuration;
                    GetComponent<Enemy>().view = (player.transform.position - transform.position).normalized;
                }
            }
        }

        switch (activeState)
        {
            case States.IDLE:
                {
                    if (enemyInfo.WithinView(player))
                    {
                        ChangeState(States.RAMP);
                    }
                } break;
            case States.COWER:
                {
                    if (cower.cowerTimer < 0)
                    {
                        ChangeState(States.IDLE);
                    }
                } break;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (activeState == States.RAMP)
        {
            // Ramp should only end if the boss ends up hitting a wall
            Vector2 toTarget = (player.transform.position - this.transform.position).normalized;
            // The ray goes from boss toward player; if its first hit is anything but the player,
            // something else lies in between, so the collision counts as a wall hit and the boss
            // returns to idle.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, toTarget);

            if (hit.collider && hit.collider.tag != "Player")
            {
                ChangeState(States.IDLE);
            }
        }
    }
}
