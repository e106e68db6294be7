/*
 * Shows a list of messages one at a time with a typewriter effect. AddText sets the messages, and
 * BeginDisplay shows the object, hides other UI and starts AnimateText, which grows displayText
 * one character per step while Update copies it into the Text each frame. Next and Back restart
 * the animation on a neighbouring message, and Next past the last one hides the dialogue and
 * restores the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour {

    public Text text;
    public string[] messages;
    public int index;
    public bool displaying;
    public float waitTimePerChar = 0.03f;

    string displayText;
    IEnumerator coroutine;

    DisableUI ui;

    void Awake()
    {
        coroutine = AnimateText();
        gameObject.SetActive(false);
        messages = null;
        // Set here, as Start only runs once the first BeginDisplay has chosen the index.
        index = 0;
        ui = GetComponent<DisableUI>();
        displaying = false;
    }

    // Use this for initialization
    void Start ()
    {
        displayText = string.Empty;

        if (text == null)
        {
            if (GetComponent<Text>())
            {
                text = GetComponent<Text>();
            }
            else
            {
                Debug.Log("No Textmesh found");
                // Without a Text the component removes itself, because Update writes to text every
                // frame; it is disabled first, as the removal waits for the frame's end.
                enabled = false;
                Destroy(this);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            BeginDisplay();
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            Next();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            Back();
        }

        text.text = displayText;
    }

    /// <summary>
    /// True once Next has moved past the last message, which sets index to messages.Length.
    /// </summary>
    public bool GetDialogueCompleted()
    {
        if (index >= messages.Length)
            return true;

        return false;
    }

    /// <summary>
    /// Valid only while GetDialogueCompleted is false.
    /// </summary>
    public string GetCurrentText()
    {
        return messages[index];
    }

    public string GetDisplayText()
    {
        return displayText;
    }


    public void BeginDisplay(int idx = 0)
    {
        GetComponentInChildren<Text>().text = string.Empty;
        // Activation comes before StartCoroutine, which cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        ui.Disable();

        this.index = idx;

        StopCoroutine(coroutine);
        displayText = string.Empty;

        coroutine = AnimateText();
        displaying = true;
        StartCoroutine(coroutine);
    }

    public void Next() 
    {
        index += 1;

        if(index >= messages.Length)
        {
            index = messages.Length;
            // Deactivating the object also stops the running coroutine.
            gameObject.SetActive(false);
            ui.Enable();
            displaying = false;
            return;
        }

        StopCoroutine(coroutine);
        displayText = string.Empty;

        coroutine = AnimateText();
        StartCoroutine(coroutine);
    }

    public void Back()
    {
        index -= 1;

        // At the first message Back does nothing, and the current animation keeps running.
        if (index < 0)
        {
            index = 0;
            return;
        }

        StopCoroutine(coroutine);
        displayText = string.Empty;

        coroutine = AnimateText();
        StartCoroutine(coroutine);
    }

    IEnumerator AnimateText()
    {
        Debug.Log("AnimateText()");
        // The bound is Length + 1 so the last step shows the full message: "Hi" shows "", "H",
        // then "Hi", waitTimePerChar apart.
        for (int i = 0; i < messages[index].Length + 1; i++)
        {
            displayText = messages[index].Substring(0, i);
            yield return new WaitForSeconds(waitTimePerChar);
        }
    }

    public void AddText(string text)
    {
        // Replaces any earlier messages; must be called before BeginDisplay, since AnimateText
        // reads messages[index].
        messages = new string[] {text};
    }

    public void AddText(string[] text)
    {
        messages = text;
    }

}
