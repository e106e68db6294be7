/*
 * Charge-attack state. For chargeDuration seconds the enemy turns to face the player, then pushes
 * its Rigidbody2D along that locked view by rampSpeed every frame. Hitting the player while
 * charging deals attackDamage. Any other collision resets the wind-up, so the enemy aims again.
 */
using UnityEngine;

public class RampState : BaseState
{
    public float chargeDuration;
    float chargeTimer;
    public float rampSpeed;
    GameObject player;

    Enemy enemy;

    bool charging;

    public RampState()
    {

    }

    public override void Enter(GameObject go)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        enemy = go.GetComponent<Enemy>();
        chargeTimer = chargeDuration;
        charging = false;
        go.GetComponent<Animator>().SetInteger("State", 4);
    }

    public override void Exit(GameObject go)
    {
        
    }

    public override void UpdateState(GameObject go)
    {
        Vector3 direction = player.transform.position - go.transform.position;
        if (chargeTimer < 0.0f)
        {
            Vector3 view = enemy.view;
            // The view was last set during the wind-up, so the charge keeps that heading even if
            // the player moves.
            enemy.GetComponent<Rigidbody2D>().AddForce(view * rampSpeed);
            charging = true;
        }
        else
        {            
            chargeTimer -= Time.deltaTime;
            enemy.view = direction.normalized;
            // During the wind-up, touching the player resets the timer instead of dealing damage.
            charging = false;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Player") && charging == true)
        {
            // Damage is dealt once per collision entry; the timer is not reset, so the charge
            // carries on after a hit.
            CharacterManager.instance.TakeDamage(enemy.attackDamage);
        }
        else
        {
            chargeTimer = chargeDuration;
        }
    }
}
