using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton holding the day clock, the helicopter time, per-level item lists and the
/// randomised key items.
/// </summary>
public class GameManager : MonoBehaviour
{
  public static GameManager instance = null;

  private AudioSource sound;
  public AudioClip heli;
    //time related variables
    public bool fadeToBlack;
    public enum GameState { PAUSE, RUN };
    GameState state = GameState.RUN;
    public GameState State
    {
        get { return state; }
        set { state = value; }
    }
    public float clockSpeed;
    public int hours;
    public float mins;
    public int helpHour;
    public int helpMin;

    // this is to store items level, i tried to put this into different script but it didnt work
    public List<int>[] levelInfo;

    //locked key
    public Key[] keyItems;
    public Lock locked;

    // Fade function
    IEnumerator SceneTransition(string sceneName)
    {
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();
        // The extra 0.8 s lets the fade finish before the scene loads.
        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
        SceneManager.LoadScene(sceneName);

        // Returning to the main menu destroys this manager, so its clock and key setup do not
        // carry into the next game.
        if (sceneName == "MainMenu")
        {
            Destroy(gameObject);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);

        // The first GameManager becomes the shared instance; any later copy destroys its own
        // object.
        if (instance == null)
        {
            instance = this;
        }

        else if (instance != this)
        {
            Destroy(gameObject);
        }

        //set the game state to run
        state = GameState.RUN;

        //set time variable to start of the day
        hours = 0;
        mins = 0;

        //find heliicopter time
        helpHour = Random.Range(10, 22);
        helpMin = Random.Range(0, 60);

        //Declare item level info 
        levelInfo = new List<int>[5];
        // One list per level, indexes 0 to 4.
        levelInfo[0] = new List<int>();
        levelInfo[1] = new List<int>();
        levelInfo[2] = new List<int>();
        levelInfo[3] = new List<int>();
        levelInfo[4] = new List<int>();

        // randomise key characteristict (locked key)
        keyItems = new Key[4];
        for (int i = 0; i < keyItems.Length; i++)
        {
            //default value for key characteristic
            keyItems[i] = new Key();
            // Level is 1 to 5 inclusive.
            keyItems[i].level = Random.Range(1, 6);
            Debug.Log(keyItems[i].level);
            keyItems[i].ID = -1;
        }

        keyItems[0].name = "Radio";
        // Radio and flare are rerolled until they land on any level other than 2.
        while (keyItems[0].level == 2)
        {
            keyItems[0].level = Random.Range(1, 6);
            Debug.Log(keyItems[0].level + " Reroll");
        }

        keyItems[1].name = "Flare";
        while (keyItems[1].level == 2)
        {
            keyItems[1].level = Random.Range(1, 6);
            Debug.Log(keyItems[1].level + " Reroll");
        }

        keyItems[2].name = "Watch";
        keyItems[3].name = "Elevator Keycard";

        // keyNumber is 0 or 1, so the lock always takes the radio's or the flare's name and level.
        int keyNumber = Random.Range(0, 2);
        locked.name = "locked";
        locked.level = keyItems[keyNumber].level;
        locked.targetName = keyItems[keyNumber].name;
        Debug.Log(keyItems[keyNumber].name + " Locked");
        locked.ID = -1;

        // sound
        sound = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        //time on pause dont do it
        if (state == GameState.PAUSE)
        {
            return;
        }

        // update timer
        Timer();
        // see the helicopter
        HelpTimer();
    }
    
    //change the scene
    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    //Pause
    public void Pause()
    {
        state = GameState.PAUSE;
    }

    //Unpause
    public void UnPause()
    {
        state = GameState.RUN;
    }

    public void ChangeSceneWithFade(string sceneName)
    {
        // Only the latest coroutine is kept in the field; starting another replaces the reference.
        coroutine = SceneTransition(sceneName);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Fades out without loading a scene; callers can yield on this until the fade has finished.
    /// </summary>
    public IEnumerator FadeScreenEffect()
    {
        fade.SetActive(true);
        fade.GetComponent<Fader>().FadeOut();
        yield return new WaitForSeconds(fade.GetComponent<Fader>().fadeTime + 0.8f);
    }

    public void FadeScreen()
    {
        coroutine = FadeScreenEffect();
        StartCoroutine(coroutine);
    }

    // clock function
    void Timer()
    {
        //increment mins
        mins += clockSpeed * Time.deltaTime;

        //if time reaches 60min go to another hour and reset minute
        if (mins >= 60f)
        {
            // Minutes past 60 are dropped rather than carried; hours wrap from 23 to 0.
            mins = 0f;
            hours = (hours + 1) % 24;
        }
    }

    // check when it is time for the helicopter and play audio
    void HelpTimer()
    {
        // The window runs from helpHour:helpMin through hour helpHour+1; the last clause covers
        // helpHour 23 wrapping to hour 0.
        if((hours > helpHour && hours <= helpHour + 1) 
            || (hours == helpHour && mins >= helpMin) 
            || (helpHour == 23 && hours == 0))
        {
            // Comparing the clip keeps the sound from restarting every frame.
            if (sound.clip != heli)
            {
                sound.clip = heli;
                sound.Play();
            }
        }

        // Once the minute passes helpMin in the following hour, the sound stops and a new arrival
        // time is drawn.
        if ((hours == helpHour + 1 || (helpHour == 23 && hours == 0)) && (mins >= helpMin))
        {
            sound.clip = null;
            sound.Stop();

            // e.g. helpHour 20 gives a tempStart of 4.
            int tempStart = (helpHour + 8) % 24; // helicopter will come again after 8 hours
            int tempEnd = (tempStart + 24) % 24;
            if (tempStart > tempEnd)
            {
                int t = tempEnd;
                tempEnd = tempStart;
                tempStart = tempEnd;
            }

            helpHour = Random.Range(tempStart, tempEnd);
            helpMin = Random.Range(0, 60);
        }
    }

    private IEnumerator coroutine;
    public GameObject fade;

    /// <summary>
    /// Runs after every scene load; when a LevelManager exists, volume is its level / 10, e.g.
    /// level 3 gives 0.3.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        //find level manager
        GameObject lm = GameObject.Find("LevelManager");

        // find it then we set audio volume of the level
        if (lm)
        {
            float lv = lm.GetComponent<LevelManager>().level / 10f;
            sound.volume = lv;
        }
    }
}
