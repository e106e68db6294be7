/*
 * Base for inventory items: holds display data and a stack count capped at maxStack, while
 * subclasses define what picking up and using do.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ItemBase : MonoBehaviour, IItem
{
    public string itemName;

    [Header("Item properties")]
    public string itemDescription;
    public virtual string ItemDescription
    {
        get { return itemDescription; }
    }

    public Sprite sprite;
    public int maxStack;
    public int stack;

    public AudioClip sfx;

    public void AddStack()
    {
        if (stack < maxStack)
        {
            stack++;
        }
    }

    /// <summary>
    /// Zero or a negative count counts as empty, which InventoryDisplay uses to drop the item.
    /// </summary>
    public bool IsEmpty()
    {
        if (stack <= 0)
        {
            return true;
        }
        return false;
    }

    public abstract void PickUp();
    public abstract void Use();
}
