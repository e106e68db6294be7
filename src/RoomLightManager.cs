/*
 * Holds default light and cooldown durations in a static instance read by RoomLight; Awake
 * replaces negative values with 1 and leaves zero unchanged.
 */
using UnityEngine;

public class RoomLightManager : MonoBehaviour {
    public static RoomLightManager instance;
    public float lightDuration;
    public float coolDownDuration;

    void Awake() {
        instance = this;
        if (lightDuration < 0) {
            lightDuration = 1;
        }
        if(coolDownDuration < 0) {
            coolDownDuration = 1;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
