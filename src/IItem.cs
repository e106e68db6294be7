/*
 * Declares two parameterless actions, PickUp and Use, for implementing objects.
 */
using UnityEngine;

public interface IItem {
    void PickUp();
    void Use();
}
