/*
 * A door that either opens at once or, while locked, plays a lock sound and shows the shared
 * code-lock panel. It registers itself with that panel so a correct code can call Unlock back.
 * Awake and LockDoor both set the locked sprite and look up the panel, so passcode is only set on
 * doors that are locked.
 */
using UnityEngine;

public class Door : InteractableObject
{
    public bool locked;
    public Sprite lockedDoorSprite;
    GameObject passcode;

    // Sounds
    public AudioClip unlockSFX;
    public AudioClip lockSFX;
    AudioSource sound;

    void Awake()
    {
        sound = GetComponent<AudioSource>();

        if (locked)
        {
            GetComponent<SpriteRenderer>().sprite = lockedDoorSprite;
            passcode = GameObject.Find("Canvas").transform.FindChild("Codelock").gameObject;
        }
    }

    public void LockDoor()
    {
        locked = true;
        GetComponent<SpriteRenderer>().sprite = lockedDoorSprite;
        passcode = GameObject.Find("Canvas").transform.FindChild("Codelock").gameObject;
    }


    public override bool Interacted
    {
        get { return interacted; }
        set
        {
            interacted = value;
            // Setting Interacted to true hides the whole door object, while Unlock only writes the
            // backing field.
            gameObject.SetActive(!interacted);
        }
    }

    public override void Interact()
    {
        if (locked)
        {
            sound.clip = lockSFX;
            sound.Play();
            passcode.SetActive(true);
            Debug.Log(passcode.activeSelf);
            // The panel is shared between doors, so it is pointed at this door each time before a
            // code is typed.
            passcode.GetComponent<CodeLock>().door = this;
        }
        else
        {
            Unlock();
        }
    }

    public void Unlock()
    {
        sound.clip = unlockSFX;
        sound.Play();

        GetComponent<BoxCollider2D>().enabled = false;
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
        gameObject.transform.FindChild("Light Hitbox").GetComponent<BoxCollider2D>().enabled = false;
        interacted = true;
    }
}
