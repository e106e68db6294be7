/*
 * Scrolls a tall UI panel upward by raising its anchored y toward minus the canvas height, at a
 * speed set so the travel takes durationInSecond. On arrival it fades out once and loads MainMenu.
 * IncreaseSpeed and OriginalSpeed let buttons speed up and restore the scroll.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollingTopDown : MonoBehaviour
{
    public float durationInSecond;
    public Fader fade;

    float speed;
    Vector3 destination;
    Vector3 startingPos;
    float distance;
    bool arrive;
    bool faded;

    void Start()
    {
        startingPos = gameObject.GetComponent<RectTransform>().anchoredPosition;
        destination = new Vector3(0, -GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y, 0);
        if (durationInSecond <= 0)
        {
            durationInSecond = 1;
        }
        // Example: a panel of 3000 on a canvas of 1000 over 20 seconds gives 2000 units at 100 per
        // second. MoveTowards also pulls x toward 0.
        distance = GetComponent<RectTransform>().sizeDelta.y - GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y;
        speed = distance / durationInSecond;

        faded = false;
    }

    void Update()
    {
        // Arrival means y is no longer below the destination, so a panel that starts at or above
        // it changes scene immediately.
        if(gameObject.GetComponent<RectTransform>().anchoredPosition.y < destination.y)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.MoveTowards(gameObject.GetComponent<RectTransform>().anchoredPosition, destination, speed * Time.deltaTime);
        }
        else
        {
            arrive = true;
        }

        if(arrive == true && faded == false)
        {
            StartCoroutine(ChangeScene());
            // faded ensures the scene-change coroutine starts only once.
            faded = true;
        }
    }

    public void IncreaseSpeed()
    {
        // Each call multiplies the speed by 10 again, so two calls give 100 times; OriginalSpeed
        // recomputes the base value.
        speed *= 10;
        Debug.Log("INCREASE");
    }

    public void OriginalSpeed()
    {
        speed = distance / durationInSecond;
        Debug.Log("ORIGINAL");
    }

    IEnumerator ChangeScene()
    {
        fade.FadeOut();

        yield return new WaitForSeconds(fade.fadeTime + 0.8f);
        SceneManager.LoadScene("MainMenu");
    }
}
