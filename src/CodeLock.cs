using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keypad for locked doors. The code is built once in Start, and the entry is cleared each time the
/// panel is shown.
/// </summary>
public class CodeLock : MonoBehaviour
{
    public string availebleNumbers;
    public int codeLength;
    public string code;
    public string inputCode;

    public bool unlock;
    int index;

    //image
    public Image[] key;

    // Use this for initialization
    void Start()
    {
        // Adds distinct characters from availebleNumbers until the length is reached. Any code set
        // in the inspector stays as the prefix, and there must be at least codeLength distinct
        // characters or the loop never ends.
        while (code.Length < codeLength)
        {
            int rand = Random.Range(0, availebleNumbers.Length);
            string tempNumber = availebleNumbers[rand].ToString();

            if (!code.Contains(tempNumber))
            {
                code += tempNumber;
            }
        }
    }

    void OnEnable()
    {
        // Runs every time the panel opens, including after a wrong code has closed it.
        inputCode = string.Empty;
        index = 0;

        for (int i = 0; i < key.Length; i++)
        {
            key[i].enabled = false;
        }
    }

    public void Input(int _number)
    {
        // A full entry waits for the panel to close; keys pressed meanwhile are ignored.
        if (inputCode.Length >= code.Length)
            return;

        //inputcode equals to the added _number we have inputted
        inputCode += _number.ToString();
        //index is index and icrement 
        key[index++].enabled = true;

        // if the length of input reach the code length
        if (inputCode.Length == code.Length)
        {
            //if input matches the code 
            if (inputCode.Equals(code))
            {
                //unlock and ununlocked
                unlock = true;
                //do unlock
                door.Unlock();
                // hide
                gameObject.SetActive(false);

            }
            else
            {
                StartCoroutine(Wrong());
            }
        }
    }

    public Door door;

    /// <summary>
    /// Plays the error sound, then closes the panel after 3 s; reopening it clears the entry.
    /// </summary>
    IEnumerator Wrong()
    {
        GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
