/*
 * Contract for state components; every call receives the GameObject the state drives.
 */
using UnityEngine;

public abstract class BaseState : MonoBehaviour, IState
{
    public abstract void Enter(GameObject go);

    public abstract void Exit(GameObject go);

    public abstract void UpdateState(GameObject go);
}
