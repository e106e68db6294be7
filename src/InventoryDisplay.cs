/*
 * Drives the inventory screen. Activate clears every slot and refills them from the inventory,
 * placing each item into the slot whose itemName matches the item's object name. Select highlights
 * one filled slot and shows its details. Use applies that slot's item and clears the selection
 * once the stack runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InventoryDisplay : MonoBehaviour {

    public Text itemName;
    public Image itemDisplay;
    public Transform useButton;
    public Inventory inventory;
    public Slot[] slots;

    Slot selected;

    public void Activate()
    {
        gameObject.SetActive(true);
        foreach (Slot slot in slots)
        {
            slot.Clear();
        }
        itemName.text = string.Empty;
        itemDisplay.sprite = null;
        itemDisplay.enabled = false;
        useButton.gameObject.SetActive(false);

        List<ItemBase> items = inventory.GetItems();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i])
            {
                for (int j = 0; j < slots.Length; j++)
                {
                    // Matching is by object name against each slot's label, so an item with no
                    // matching slot is not shown.
                    if (items[i].name == slots[j].itemName)
                    {
                        slots[j].AddItem(items[i]);
                    }
                }
            }
        }

        GetComponent<AudioSource>().Play();
    }

    public void DeActivate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reached through the use button, which is shown only after Select, so selected is set here.
    /// </summary>
    public void Use()
    {
        selected.Use();
        if (selected.item.IsEmpty())
        {
            // Also nulls the inventory entry so the emptied item no longer appears on the next
            // Activate.
            inventory.RemoveItem(selected.item);
            selected.Clear();
            itemName.text = string.Empty;
            itemDisplay.sprite = null;
            itemDisplay.enabled = false;
            useButton.gameObject.SetActive(false);
            selected = null;
        }
    }

    public void Select(Slot slot)
    {
        if (slot.IsEmpty())
        {
            return;
        }
        if (selected)
        {
            selected.DeSelect();
        }
        selected = slot;
        itemName.text = selected.item.itemName;
        itemDisplay.sprite = selected.item.sprite;
        itemDisplay.enabled = true;
        useButton.gameObject.SetActive(true);
        selected.Select();
    }
}
