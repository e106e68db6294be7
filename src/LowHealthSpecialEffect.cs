/*
 * Loops a sound from start-up and, while lowHealthFade is set, pulses the attached Image's alpha
 * between roughly 0 and 1 at fadingSpeed per second. The direction flips once alpha passes a
 * bound. The sound stops when health reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LowHealthSpecialEffect : MonoBehaviour
{

    public bool lowHealthFade;
    bool fadeIn;
    public float fadingSpeed;
    Color alphaColor;

    public AudioClip soundEffect;
    AudioSource sfxPlayer;

    void Start()
    {
        fadeIn = false;
        // Alpha starts at 1 with fadeIn false, so the first pulse fades down.
        alphaColor.a = 1;
        sfxPlayer = this.gameObject.GetComponent<AudioSource>();
        sfxPlayer.loop = true;
        sfxPlayer.clip = soundEffect;
        sfxPlayer.Play();

        // Falls back to 1, so one full sweep from 1 to 0 takes about a second.
        if (fadingSpeed <= 0)
        {
            fadingSpeed = 1;
        }
    }

    void Update()
    {
        
        // Stop runs every frame while health is 0 or less; nothing in this script restarts the
        // sound.
        if(CharacterManager.instance.healthPoint <= 0)
        {
            sfxPlayer.Stop();
        }

        if (lowHealthFade)
        {
            if (fadeIn == true)
            {
                // The bound is checked before the step, so alpha overshoots past 1 or 0 for one
                // frame before turning.
                if (alphaColor.a >= 1)
                    fadeIn = false;
                alphaColor.a += fadingSpeed * Time.deltaTime;
                this.gameObject.GetComponent<Image>().color = new Color(this.gameObject.GetComponent<Image>().color.r, this.gameObject.GetComponent<Image>().color.g, this.gameObject.GetComponent<Image>().color.b, alphaColor.a);
            }
            else
            {
                if (alphaColor.a <= 0)
                    fadeIn = true;
                alphaColor.a -= fadingSpeed * Time.deltaTime;
                this.gameObject.GetComponent<Image>().color = new Color(this.gameObject.GetComponent<Image>().color.r, this.gameObject.GetComponent<Image>().color.g, this.gameObject.GetComponent<Image>().color.b, alphaColor.a);
            }

        }

    }
}
