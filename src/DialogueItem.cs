/*
 * An item that, when used, hands its texts array to the scene's Dialogue panel and starts showing
 * it; Radio and Watch reuse the shared dialogue field.
 */
using UnityEngine;

public class DialogueItem : ItemBase
{
    protected Dialogue dialogue;
    public string[] texts;

    void Awake()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
    }

    public override void PickUp()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
    }
    public override void Use()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        // Assigning the field replaces any messages already on the panel rather than appending to
        // them.
        dialogue.messages = texts;
        dialogue.BeginDisplay();
    }
}
