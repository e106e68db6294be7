/*
 * Moves the player to another scene. It fades out, marks objectsNotToDestroy to survive the load,
 * places the character at position facing direction, and then loads the scene and hides itself.
 */
using UnityEngine;
using System.Collections;

public class LiftButton : MonoBehaviour
{
    public GameObject[] objectsNotToDestroy;
    public Fader fade;
    private IEnumerator coroutine;
    public Vector3 position;
    public Vector3 direction;

    void Awake()
    {

    }

    public void ChangeScene(string sceneName)
    {
        coroutine = ChangeCoroutine(sceneName);
        StartCoroutine(coroutine);
    }

    IEnumerator ChangeCoroutine(string sceneName)
    {
        fade.FadeOut();
        // Everything below runs only after fadeTime plus 0.7 seconds.
        yield return new WaitForSeconds(fade.fadeTime + 0.7f);

        for (int i = 0; i < objectsNotToDestroy.Length; i++)
        {
            DontDestroyOnLoad(objectsNotToDestroy[i]);
        }

        CharacterManager.instance.transform.position = position;
        CharacterManager.instance.direction = direction;

        GameManager.instance.ChangeScene(sceneName);
        gameObject.SetActive(false);
    }
}
