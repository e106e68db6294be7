/*
 * Pauses the game clock and opens the save panel, toggling it before showing it.
 */
using UnityEngine;

public class SavePoint : InteractableObject
{
    GameObject save;

    void Awake()
    {
        save = GameObject.Find("Canvas").transform.FindChild("Save").gameObject;
    }

    public override void Interact()
    {
        GameManager.instance.Pause();
        save.GetComponent<Save>().Toggle();
        save.SetActive(true);
    }
}
