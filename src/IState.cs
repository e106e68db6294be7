/*
 * State contract: enter, exit and per-update hooks, each given a GameObject.
 */
using UnityEngine;

public interface IState {
    void Enter(GameObject go);
    void Exit(GameObject go);
    void UpdateState(GameObject go);
}
