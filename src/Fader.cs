/*
 * Fades a full-screen Image's alpha over fadeTime seconds using coroutines. FadeIn sets alpha to
 * 1, lowers it each frame until it reaches 0, then disables the image. FadeOut enables the image,
 * sets alpha to 0 and raises it to 1, then sets GameManager's fadeToBlack flag when a GameManager
 * exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour
{
    public Image fadeImage;
    public float fadeTime;

    IEnumerator coroutine;
    
    void Awake()
    {
        
    }

    public void FadeIn()
    {
        coroutine = FadeInCoroutine();
        StartCoroutine(coroutine);
    }

    public void FadeOut()
    {
        coroutine = FadeOutCoroutine();
        StartCoroutine(coroutine);
    }

    IEnumerator FadeInCoroutine()
    {
        Debug.Log("FadeIn()");
        Color newColor = fadeImage.color;
        newColor.a = 1.0f;
        fadeImage.color = newColor;

        // Alpha change per second. With fadeTime 2, alpha moves 0.5 per second, so the fade lasts
        // about 2 seconds. A fadeTime of 0 makes the speed infinite, so the fade finishes on its
        // first frame.
        float fadeSpeed = 1.0f / fadeTime;
        while (fadeImage.color.a > 0.0f)
        {
            newColor.a -= fadeSpeed * Time.deltaTime;
            fadeImage.color = newColor;
            yield return null;
        }
        fadeImage.enabled = false;
    }

    IEnumerator FadeOutCoroutine()
    {
        Debug.Log("FadeOut()");

        fadeImage.enabled = true;
        Color newColor = fadeImage.color;
        newColor.a = 0.0f;
        fadeImage.color = newColor;

        float fadeSpeed = 1.0f / fadeTime;
        while (fadeImage.color.a < 1.0f)
        {
            newColor.a += fadeSpeed * Time.deltaTime;
            fadeImage.color = newColor;
            yield return null;
        }

        if (fadeImage.color.a >= 1.0f)
        {
            // When GameManager.instance is null, the fade-out still runs and only the flag update
            // is skipped.
            if (GameManager.instance)
            {
                GameManager.instance.fadeToBlack = true;
            }
        }
    }

}
