/*
 * Opens the lift panel when the character's Inventory holds the key item; otherwise shows a line
 * saying the lift is not responding.
 */
using UnityEngine;

public class LiftTrigger : InteractableObject
{
    Dialogue dialogue;
    GameObject lift;
    public ItemBase key;

    void Awake()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        lift = GameObject.Find("Canvas").transform.FindChild("Lift").gameObject;
    }

    public override void Interact()
    {
        // CheckForItem uses Contains, so it matches this exact item reference, not just an item
        // with the same name.
        if (CharacterManager.instance.GetComponent<Inventory>().CheckForItem(key))
        {
            lift.SetActive(true);
        }
        else
        {
            dialogue.messages = new string[]{
                "Hmm, the buttons are lighted up but the lift is not responding."
            };
            dialogue.BeginDisplay();
        }
    }
}
