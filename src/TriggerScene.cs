using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Trigger that fades the screen out, keeps the listed objects across the load, puts the player at
/// characterPos, and switches to sceneName.
/// </summary>
public class TriggerScene : MonoBehaviour {
    public string sceneName;
    public Vector3 characterPos;
    public Vector3 direction;
    IEnumerator coroutine;
    public string[] objectsNotToDestroy;
    Fader fade;

    void Awake() {
        // The coroutine is created once in Awake and is started by the first trigger entry.
        coroutine = ChangeScene();
        fade = GameObject.Find("Screen Fade").GetComponent<Fader>();
    }

    IEnumerator ChangeScene () {
        fade.FadeOut();
        // Waits for the fade plus 0.8 s so the screen is fully dark before the player moves and
        // the scene changes.
        yield return new WaitForSeconds(fade.fadeTime + 0.8f);
        for(int i = 0; i < objectsNotToDestroy.Length; i++) {
            // Each name must match an active GameObject in the scene when the wait ends.
            DontDestroyOnLoad(GameObject.Find(objectsNotToDestroy[i]));
        }
        CharacterManager.instance.transform.position = characterPos;
        CharacterManager.instance.direction = direction;
        // The current level is saved before the scene changes so its state is not lost.
        LevelManager.instance.SaveLevel();
        GameManager.instance.ChangeScene(sceneName);
    }



    void OnTriggerEnter2D(Collider2D collision) {
        // The scene changes once; entering again while the change runs starts nothing.
        if (coroutine != null) {
            StartCoroutine(coroutine);
            coroutine = null;
        }
    }

}
