/*
 * An interactable that gives one bloodbag on first use and swaps to its spent sprite, then only
 * reports that nothing is left. Used sets the spent state without giving the item.
 */
using UnityEngine;

public class Drip : InteractableObject {

    public Sprite[] sprite;
    Dialogue dialogue;

    void Awake()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        // sprite[1] is the full look and sprite[0] the emptied one, so the array needs at least
        // two entries.
        GetComponent<SpriteRenderer>().sprite = sprite[1];
    }

    public override void Interact()
    {
        if (interacted)
        {
            dialogue.AddText("There's nothing here.");
            dialogue.BeginDisplay();
            return;
        }
        interacted = true;
        GetComponent<SpriteRenderer>().sprite = sprite[0];

        GameObject itemToCreate = Resources.Load("Prefabs/Item/Bloodbag") as GameObject;

        itemToCreate.GetComponent<Bloodbag>().stack = 1;
        CharacterManager.instance.inventory.AddItem(itemToCreate.GetComponent<Bloodbag>());
        dialogue.AddText("Obtained a " + itemToCreate.name + ".");
        dialogue.BeginDisplay();

    }

    public void Used()
    {
        GetComponent<SpriteRenderer>().sprite = sprite[0];
        interacted = true;
    }
}
