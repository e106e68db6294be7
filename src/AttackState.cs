/*
 * Runs an enemy's attack. Enter caches the Enemy's attack stats, and each UpdateState counts a
 * cooldown down, damaging the player through CharacterManager once it drops below zero.
 */
using UnityEngine;

public class AttackState : BaseState
{
    GameObject player;
    Vector3 enemyPos;

    float timeBetweenAttacks;
    float attackCooldown;
    float attackDamage;
    float attackRange;

    public override void Enter(GameObject go)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        enemyPos = go.transform.position;
        timeBetweenAttacks = go.GetComponent<Enemy>().attackSpeed;
        attackCooldown = timeBetweenAttacks;
        attackDamage = go.GetComponent<Enemy>().attackDamage;
        attackRange = go.GetComponent<Enemy>().attackRange;
    }

    public override void UpdateState(GameObject go)
    {
        attackCooldown -= Time.deltaTime;

        // With attackSpeed 1.5 the first hit lands about 1.5 seconds after Enter, then one every
        // 1.5 seconds.
        if (attackCooldown < 0)
        {
            CharacterManager.instance.TakeDamage(attackDamage);
            attackCooldown = timeBetweenAttacks;
        }
    }

    public override void Exit(GameObject go)
    {
 
    }
}
