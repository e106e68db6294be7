/*
 * Forwards an Interact call to whichever InteractableObject is assigned as target.
 */
using UnityEngine;

public class InteractScript : MonoBehaviour {

    public InteractableObject target;

    public void Interact()
    {
        target.Interact();
    }
}
