using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fixed-size slot list. items must already hold maxSize entries, with null marking an empty slot.
/// </summary>
public class Inventory : MonoBehaviour
{
    public int maxSize;
    public List<ItemBase> items;

    public void AddItem(ItemBase _item)
    {
        // Contains matches by reference, but the entry to stack is found by object name; empty
        // slots are passed over.
        if (items.Contains(_item)) // if instance of item already exists in the list of items...
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] && items[i].name == _item.name) // get that instance and add stack.
                {
                    items[i].AddStack();
                    break;
                }
            }
        }
        else // if item doesn't exist go through list and find the first empty slot
        {
            // When no slot is free, the item is not stored, yet the sound and PickUp still run.
            for (int i = 0; i < maxSize; i++)
            {
                if (!items[i]) // if the slot is empty put item into that slot and break loop.
                {
                    items[i] = _item;
                    break;
                }
            }
        }
        AudioSource[] tempSource = GetComponents<AudioSource>();
        // The pickup sound is the fifth AudioSource on this object, so fewer than five throws.
        tempSource[4].Play();
        _item.PickUp();
    }

    /// <summary>
    /// Same as AddItem, but without the pickup sound.
    /// </summary>
    public void AddItemWithoutSound(ItemBase _item)
    {
        if (items.Contains(_item)) // if instance of item already exists in the list of items...
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] && items[i].name == _item.name) // get that instance and add stack.
                {
                    items[i].AddStack();
                    break;
                }
            }
        }
        else // if item doesn't exist go through list and find the first empty slot
        {
            for (int i = 0; i < maxSize; i++)
            {
                if (!items[i]) // if the slot is empty put item into that slot and break loop.
                {
                    items[i] = _item;
                    break;
                }
            }
        }
        _item.PickUp();
    }

    public List<ItemBase> GetItems()
    {
        return items;
    }

    public void RemoveItem(ItemBase _item)
    {
        // Nulls every slot that holds this reference, freeing it for AddItem.
        for (int i = 0; i < maxSize; i++)
        {
            if (items[i] == _item)
            {
                items[i] = null; // null out that entry of item.
            }
        }
    }

    public bool CheckForItem(ItemBase _item)
    {
        // Matches by reference, not by name.
        return items.Contains(_item);
    }
}
