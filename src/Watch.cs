/*
 * A dialogue item that turns on the portrait's Time Display when picked up and, when used, shows a
 * line about checking the time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Watch : DialogueItem {
    public override void PickUp()
    {
        Debug.Log(GameObject.Find("Portrait").transform.FindChild("Time Display").gameObject.name);
        GameObject.Find("Portrait").transform.FindChild("Time Display").gameObject.SetActive(true);
    }

    public override void Use()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        dialogue.AddText("A working watch, now i can check the time.");
        dialogue.BeginDisplay();
    }
}
