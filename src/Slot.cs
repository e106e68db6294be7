/*
 * One cell of the inventory screen, tied to an item by its itemName label. It switches between
 * empty, neutral and highlight sprites, shows the item's picture in a child image, and writes an
 * "xN" count in its child text for items that can stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour {

    public ItemBase item;
    public Sprite empty;
    public Sprite neutral;
    public Sprite highlight;
    public Transform itemDisplay;

    private Image image;
    public string itemName;

    void Awake()
    {
        image = GetComponent<Image>();
        GetComponentInChildren<Text>().text = string.Empty;
        image.sprite = empty;
    }

    public bool IsEmpty()
    {
        if (!item)
        {
            return true;
        }
        return false;
    }

    public void Select()
    {
        image.sprite = highlight; 
    }

    public void DeSelect()
    {
        image.sprite = neutral;
    }

    public ItemBase GetItem()
    {
        return item;
    }

	/// <summary>
	/// Runs the item's own Use, plays the item's sound, then refreshes the count; the count is
	/// blanked once the stack reaches zero or when the item cannot stack.
	/// </summary>
	public void Use(){
        item.Use();
        GetComponent<AudioSource>().clip = item.sfx;
        GetComponent<AudioSource>().Play();

        if (item.maxStack > 1 && item.stack > 0)
        {
            GetComponentInChildren<Text>().text = "x" + item.stack.ToString();
        }
        else
        {
            GetComponentInChildren<Text>().text = string.Empty;
        }
	}

    public void AddItem(ItemBase _item)
    {
        if (IsEmpty())
        {
            item = _item;
            image.sprite = neutral;
            itemDisplay.GetComponent<Image>().sprite = item.sprite;
            itemDisplay.GetComponent<Image>().enabled = true;

            if (item.maxStack > 1)
            {
                GetComponentInChildren<Text>().text = "x" + item.stack.ToString();
            }
        }
        else
        {
            // A filled slot only accepts more of the same object name, and then adds one to the
            // held item's stack up to maxStack; other items are ignored.
            if (item.name == _item.name)
            {
                item.AddStack();
                GetComponentInChildren<Text>().text = "x" + item.stack.ToString();
            }
        }
    }

    public void Clear()
    {
        item = null;
        image.sprite = empty;
        itemDisplay.GetComponent<Image>().sprite = null;
        itemDisplay.GetComponent<Image>().enabled = false;
    }
}
