/*
 * Holds the player's stats, flashlight and sounds as a singleton that other scripts read through
 * instance, and runs the death sequence. Update steps through three flags in order. Health at or
 * below zero starts a fade. A finished fade shows the game-over object and pauses. A click or
 * touch after the wait resets stats, destroys the named objects and loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterManager : MonoBehaviour
{
    public static CharacterManager instance;
    public GameObject gameOver;
    bool transitionGameOver;
    bool deadAnimationSpawn;
    GameObject playerDead;

    public bool flashLightOn;
    public float movementSpeed;
    public float healthPoint;
    public float batteryLife;
    public float flickerPercentage;
    public float flickerCooldown;
    [HideInInspector]
    public Vector3 direction;
    public Inventory inventory;
    public int currentLevel;

    AudioSource[] sources;
    bool sound;
    float wait;

    void Awake()
    {
        // The first instance claims the singleton; any later copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }

        if(instance != this)
            Destroy(gameObject);

        direction = Vector3.up;
        // Non-positive inspector values fall back to defaults.
        if (batteryLife <= 0)
            batteryLife = 100;
        if (healthPoint <= 0)
            healthPoint = 100;
        if (movementSpeed <= 0)
            movementSpeed = 1;
        if (flickerPercentage <= 0)
            flickerPercentage = 10;
        if (flickerCooldown <= 0)
            flickerCooldown = 0;

        flashLightOn = true;
        inventory = GetComponent<Inventory>();
        // The methods below index these sources 0 to 3, so the object needs at least four
        // AudioSource components.
        sources = GetComponents<AudioSource>();
        direction = -Vector3.up;
        wait = 3;
    }

    void Update()
    {
        if (healthPoint <= 0 && !transitionGameOver)
        {
            transitionGameOver = true;
            // An earlier scene change's fade may have left the flag set.
            GameManager.instance.fadeToBlack = false;
        }
        if (transitionGameOver && !deadAnimationSpawn)
        {
            GameManager.instance.FadeScreen();
            if (GameManager.instance.fadeToBlack == true)
            {
                deadAnimationSpawn = true;
                gameOver.SetActive(true);
                GameManager.instance.Pause();
            }
            Debug.Log(gameOver.GetComponentInChildren<Animator>());
        }
        if (deadAnimationSpawn)
        {
            // Input only counts once wait, starting at 3, has been counted down to zero.
            wait -= Time.deltaTime;
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                if (wait <= 0)
                {
                    GameManager.instance.fadeToBlack = false;
                    deadAnimationSpawn = false;
                    transitionGameOver = false;
                    healthPoint = 100;
                    batteryLife = 100;
                    DestroyObject(GameObject.Find("Canvas"));
                    DestroyObject(GameObject.Find("Character"));
                    DestroyObject(GameObject.Find("EventSystem"));
                    DestroyObject(GameObject.Find("GameManager"));
                    DestroyObject(GameObject.Find("Main Camera"));
                    SceneManager.LoadScene("MainMenu");
                }
            }
        }
    }

    public void TurnOffLIght()
    {
        flashLightOn = false;
        sources[2].Play();
    }

    public void TurnOnLIght()
    {
        flashLightOn = true;
        sources[3].Play();
    }

    public void Move()
    {
        // The flag stops repeated Move calls from restarting sources[0] each time.
        if(sound == false)
            sources[0].Play();
        sound = true;
    }

    public void Stop()
    {
        sound = false;
        sources[0].Stop();
    }

    public void TakeDamage(float damage)
    {
        // Health is not clamped and may go negative; Update treats anything at or below zero as
        // death.
        healthPoint -= damage;
        sources[1].Play();
        GetComponent<Animator>().SetTrigger("isHit");
    }

}
