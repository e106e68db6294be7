/*
 * Freezes and restores player input as a pair. Disable turns off JoyControl, sets its pause flag
 * and makes each listed button non-interactable, and Enable undoes all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableUI : MonoBehaviour {

    public Button[] uiToDisable;
    public JoyControl joyControl;

    public void Disable()
    {
        joyControl.enabled = false;
        joyControl.pause = true;

        foreach(Button ui in uiToDisable)
        {
            ui.interactable = false;
        }
    }

    public void Enable()
    {
        joyControl.enabled = true;
        joyControl.pause = false;

        foreach (Button ui in uiToDisable)
        {
            ui.interactable = true;
        }
    }
}
