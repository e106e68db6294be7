/*
 * A searchable prop. Awake adds a battery to whatever items are set and gives it a chance of 10.
 * The first Interact picks one entry at random and, if its roll passes, gives it to the inventory
 * with a stack of one; later interactions report nothing here. AddKeyItem replaces the contents
 * with a single key at chance 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class Prop : InteractableObject
{
    public int variation = 1;
    public Sprite[] sprite;
    public List<ItemBase> itemsContained;
    public List<int> spawnChance;
    Dialogue dialogue;

    public bool flip;

    void Awake()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();

        GameObject _item = Resources.Load("Prefabs/Item/Battery") as GameObject;

        itemsContained.Add(_item.GetComponent<Battery>());

        spawnChance.Add(10);
    }

    public override void Interact()
    {
        if (interacted || itemsContained.Count <= 0)
        {
            dialogue.AddText("There's nothing here.");
            dialogue.BeginDisplay();
            return;
        }
        interacted = true;
        int randomItem = Random.Range(0, itemsContained.Count);

        if (itemsContained[randomItem])
        {
            int rand = Random.Range(0, 100);
            // Range(0, 100) gives 0 to 99 and the test is <=, so a chance of 10 passes on 11 of
            // 100 rolls and a chance of 100 always passes.
            if (rand <= spawnChance[randomItem])
            {
                itemsContained[randomItem].stack = 1;
                CharacterManager.instance.inventory.AddItem(itemsContained[randomItem]);
                dialogue.AddText("Obtained a " + itemsContained[randomItem].itemName + ".");
                dialogue.BeginDisplay();
            }
        }
    }

    public void ChangeDamageLevel()
    {
        SpriteRenderer image = GetComponent<SpriteRenderer>();
        image.sprite = sprite[variation - 1];
    }

    public void AddKeyItem(ItemBase _key)
    {
        itemsContained.Clear();
        itemsContained.Add(_key);
        spawnChance.Clear();
        spawnChance.Add(100);
    }
}
