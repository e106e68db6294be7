/*
 * Drives the menu-scene buttons. On Awake it finds the Canvas's Fade child, creates the background
 * music object if none exists, hides the continue button when no save flag is stored, and fades
 * the screen in. Each Go method starts a fade-out and loads its scene after the fade time plus 0.8
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneButtonControl : MonoBehaviour
{
    IEnumerator coroutine;
    GameObject fade;

    public GameObject btn_continue;
    public GameObject btn_credits;

    void Awake()
    {
        fade = GameObject.Find("Canvas").transform.FindChild("Fade").gameObject;

        // Instantiate names the copy "BGM(Clone)", so this lookup finds a copy made earlier and
        // avoids a second one.
        if (!GameObject.Find("BGM(Clone)"))
        {
            Instantiate(Resources.Load("Prefabs/Sound/BGM"));
        }

        // GetInt returns 0 for a missing key, so without a save the continue button is hidden.
        int hasData = PlayerPrefs.GetInt("SAVE");

        if (hasData != 1 && btn_continue)
        {
            btn_continue.SetActive(false);
            // The credits button moves into the hidden continue button's place.
            Vector3 nextPos = btn_continue.GetComponent<RectTransform>().position;
            btn_credits.GetComponent<RectTransform>().position = nextPos;
        }
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeIn();
    }

    IEnumerator SceneTransition(string sceneName)
    {
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();

        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
        SceneManager.LoadScene(sceneName);
    }

    public void GoToMainMenu()
    {
        coroutine = SceneTransition("MainMenu");
        StartCoroutine(coroutine);
    }
    
    public void GoToCredits()
    {
        coroutine = SceneTransition("Credits");
        // Music carries over into the credits scene, while GoToGamePlay destroys it.
        DontDestroyOnLoad(GameObject.Find("BGM(Clone)"));
        StartCoroutine(coroutine);
    }

    public void GoToGamePlay()
    {
        coroutine = SceneTransition("NewGame");
        Destroy(GameObject.Find("BGM(Clone)"));
        StartCoroutine(coroutine);
    }

    public void GoToContinue()
    {
        coroutine = SceneTransition("LoadGame");
        StartCoroutine(coroutine);
    }

    public void ResetSave()
    {
        // Clears every PlayerPrefs key, including SAVE, so the continue button is hidden on the
        // next Awake.
        PlayerPrefs.DeleteAll();
    }
}
