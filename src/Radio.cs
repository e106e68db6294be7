/*
 * A dialogue item whose Use shows a garbled radio message that contains the current helicopter
 * time from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Radio : DialogueItem {

    public override void PickUp()
    {
        
    }

    public override void Use()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        string tempH = string.Empty;
        string tempM = string.Empty;

        // Pads each part with a leading zero to two digits, so hour 9 and minute 5 read as 09:05.
        if (GameManager.instance.helpHour < 10)
        {
            tempH = "0";
        }
        if (GameManager.instance.helpMin < 10)
        {
            tempM = "0";
        }
        tempH += GameManager.instance.helpHour;
        tempM += GameManager.instance.helpMin;

        // Assigning the field replaces any messages already queued on the panel.
        dialogue.messages = new string[]{
        "Bzz...hel..lo...bzzz....any...one...bzbzzzzz..there?",
        "bzzzz....me..et..bzzz...roof....bzz...." + tempH + ":" + tempM + "...",
        "Bzzzzzzzzzzzzzzzzzzzzzzzz.......",
        };

        dialogue.BeginDisplay();
    }
}
