/*
 * Base for interactable world objects: each registers with LevelManager on Start if one exists,
 * and subclasses define Interact.
 */
using UnityEngine;

public abstract class InteractableObject : MonoBehaviour
{
    protected bool interacted;
    public virtual bool Interacted
    {
        get { return interacted; }
        set { interacted = value; }
    }

    public int ID;

    void Start()
    {
        if (LevelManager.instance)
        {
            LevelManager.instance.AddObject(this);
        }
    }
    public abstract void Interact();
}
