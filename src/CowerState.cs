/*
 * Makes an enemy back away for cowerDuration seconds. Enter loads the timer and plays the hurt
 * clip, and UpdateState counts down and pushes the enemy back; the owner ends the state once the
 * timer falls below zero.
 */
using UnityEngine;

public class CowerState : BaseState
{
    float cowerSpeed;
    public float cowerTimer;
    public AudioClip hurtSFX;

    public override void Enter(GameObject go)
    {
        cowerTimer = go.GetComponent<Enemy>().cowerDuration;
        cowerSpeed = go.GetComponent<Enemy>().cowerSpeed;
        go.GetComponent<Animator>().SetInteger("State", 2);

        GetComponent<AudioSource>().clip = hurtSFX;
        GetComponent<AudioSource>().Play();
    }

    public override void Exit(GameObject go)
    {

    }

    public override void UpdateState(GameObject go)
    {
        cowerTimer -= Time.deltaTime;
        go.GetComponent<Enemy>().MoveBack();
    }
}
