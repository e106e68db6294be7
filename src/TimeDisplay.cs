/*
 * Each frame, writes GameManager's hours and minutes as a zero-padded HH:MM string into the Text
 * on this object, with minutes truncated; for example, 7 hours and 5.9 minutes shows 07:05.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeDisplay : MonoBehaviour {
    Text text;
    string time;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(GameManager.instance.hours < 10) {
            time = "0";
            time += GameManager.instance.hours;
        }
        else {
            time = GameManager.instance.hours + "";
        }
        time += ":";
        if(GameManager.instance.mins < 10) {
            time += "0";
        }
        time += (int)GameManager.instance.mins;
        text.text = time;
	}
}
