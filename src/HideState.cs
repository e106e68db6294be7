/*
 * Enemy hiding state: on entry it starts hideTimer at hideDuration and sets animator State 3.
 * NZBehaviour returns to IDLE once HideTimer drops below 0.
 */
using UnityEngine;

public class HideState : BaseState
{
    public float hideDuration;
    float hideTimer;
    public float HideTimer { get { return hideTimer; } }

    public HideState()
    {

    }

    public override void Enter(GameObject go)
    {
        hideTimer = hideDuration;
        go.GetComponent<Animator>().SetInteger("State", 3);
    }

    public override void Exit(GameObject go)
    {
        
    }

    public override void UpdateState(GameObject go)
    {
        hideTimer -= Time.deltaTime;
    }
}
