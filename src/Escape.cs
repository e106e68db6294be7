/*
 * Handles the rooftop exit. Interacting during the helicopter window with the key item in the
 * inventory starts a fade, pauses the game clock and shows winDialogue. Update then destroys the
 * persistent objects and loads the Credits scene. Outside the window, or without the key, it shows
 * a line of dialogue instead.
 */
using UnityEngine;
using System.Collections;

public class Escape : InteractableObject
{
    public ItemBase key;
    Dialogue dialogue;
    Fader fade;
    public string[] winDialogue;
    private bool win;
    private bool fadeDone;

    void Awake()
    {
        dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        fade = GameObject.Find("Canvas").transform.FindChild("Screen Fade").GetComponent<Fader>();
        win = false;
        fadeDone = false;
    }

    public override void Interact()
    {
        int currHour = GameManager.instance.hours;
        float currMin = GameManager.instance.mins;
        int helicopterHour = GameManager.instance.helpHour;
        int helicopterMin = GameManager.instance.helpMin;

        // The window runs from helpHour through the next hour up to helpMin; with help at 14:30,
        // times of 14:05 and 15:20 pass and 15:45 fails.
        if (currHour >= helicopterHour && currHour <= helicopterHour + 1)
        {
            if (currHour == helicopterHour || currMin <= helicopterMin)
            {
                if (CharacterManager.instance.inventory.items.Contains(key))
                {
                    win = true;
                    StartCoroutine(ChangeScene());
                    return;
                }
                else
                {
                    dialogue.AddText(new string[]{
                        "I see the helicopter!...but they can't see me....",
                        "I need a way to signal them..."
                    });
                    dialogue.BeginDisplay();
                    return;
                }
            }
        }

        dialogue.AddText("I can see the night sky from up here.");
        dialogue.BeginDisplay();
    }

    void Update()
    {
        // All three must hold: win is set on success, fadeDone is set after the coroutine's wait,
        // and the win dialogue must have finished displaying.
        if (win && !dialogue.displaying && fadeDone)
        {
            DestroyObject(GameObject.Find("Canvas"));
            DestroyObject(GameObject.Find("GameManager"));
            DestroyObject(GameObject.Find("Character"));
            DestroyObject(GameObject.Find("EventSystem"));
            DestroyObject(GameObject.Find("Main Camera"));
            GameManager.instance.ChangeScene("Credits");
        }
    }

    IEnumerator ChangeScene()
    {
        fade.fadeTime = 2;
        fade.FadeOut();
        GameManager.instance.Pause();
        // Waits fadeTime plus 0.8 seconds, 2.8 seconds here, before the win text appears.
        yield return new WaitForSeconds(fade.fadeTime + 0.8f);
        fadeDone = true;
        dialogue.AddText(winDialogue);
        dialogue.BeginDisplay();
    }
}
