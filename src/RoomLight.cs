/*
 * Shows a timed overlay for a room object once it is triggered, then runs a cooldown before it can
 * be triggered again. interact arms the cycle and records the object's own name. Each frame,
 * Update advances a timer and spawns at most one prefab, chosen by that name and placed on a
 * sibling anchor. Once the timer reaches lightDuration, it destroys the prefab and counts the
 * cooldown down. Durations left at zero are taken from the shared RoomLightManager instance in
 * Start, and when the cooldown ends every cycle field is reset so the next trigger repeats the
 * whole sequence.
 */
using UnityEngine;

public class RoomLight : MonoBehaviour {
    /// <summary>
    /// Seconds the overlay stays up after a trigger; 0 means use the manager's value, and it stays
    /// 0 if the manager's is 0 too, since the manager only replaces negatives.
    /// </summary>
    public float lightDuration;
    /// <summary>
    /// Seconds of cooldown after the light phase, with the same zero fallback as lightDuration.
    /// </summary>
    public float coolDownDuration;

    /// <summary>
    /// Elapsed light time; only advanced while below lightDuration and set back to 0 when the
    /// cooldown ends.
    /// </summary>
    private float timer;
    /// <summary>
    /// Counts down from coolDownDuration during the cooldown and is refilled at each reset.
    /// </summary>
    private float coolDownTimer;
    /// <summary>
    /// True from a trigger until the cooldown finishes; Update does nothing at all while it is
    /// false.
    /// </summary>
    private bool triggerOn;
    /// <summary>
    /// The spawned overlay, kept so the cooldown branch can destroy it.
    /// </summary>
    private GameObject objToInstantiate;
    /// <summary>
    /// Guards the switch so at most one overlay spawns per cycle.
    /// </summary>
    private bool objectInstantiated;
    /// <summary>
    /// Key for the switch in Update; it stays "NIL" until interact stores the object's name, and
    /// any name without a case spawns nothing.
    /// </summary>
    private string visualizerName;

    /// <summary>
    /// RoomLightManager.instance is only read when a duration is 0, so an object with both
    /// durations set works without a manager.
    /// </summary>
    void Start() {
        // Exact comparison with 0: a negative local value is kept as is, and a negative
        // lightDuration sends a trigger straight into the cooldown with no overlay.
        if (lightDuration == 0) {
            lightDuration = RoomLightManager.instance.lightDuration;
        }
        if(coolDownDuration == 0) {
            coolDownDuration = RoomLightManager.instance.coolDownDuration;
        }
        visualizerName = "NIL";
        timer = 0;
        triggerOn = false;
        objectInstantiated = false;
        // The countdown starts full so the first cooldown lasts the whole coolDownDuration.
        coolDownTimer = coolDownDuration;
    }

    /// <summary>
    /// Arms the cycle and keys the prefab on this GameObject's name, so the object must be named
    /// after one of the switch cases to show an overlay. Calling it mid-cycle resets no timer and
    /// spawns nothing new.
    /// </summary>
    public void interact() {
        SetTriggerOn(true);
        visualizerName = gameObject.name;
    }

    /// <summary>
    /// Arming through this method alone keeps the previous key, which is "NIL" before any interact,
    /// so no overlay appears. Setting false mid-cycle freezes both timers and leaves any overlay in
    /// place until armed again.
    /// </summary>
    public void SetTriggerOn(bool newBoolean) {
        triggerOn = newBoolean;
    }

	// Update is called once per frame
	void Update () {
        // Example: with lightDuration 2 and coolDownDuration 3, the overlay spawns on the first
        // armed frame and is destroyed on the first frame after timer has reached 2. The reset
        // follows about 3 seconds later.
        if (triggerOn) {
            if (timer < lightDuration) {
                // The timer is advanced before the spawn check, yet the spawn still happens on the
                // first armed frame; timer can overshoot lightDuration by up to one frame's
                // deltaTime.
                timer += Time.deltaTime;
                // With an unmatched key this flag stays false, so the switch runs again on every
                // light frame without effect.
                if(!objectInstantiated) {
                    // Each case loads the Resources prefab of the same name, spawns it at this
                    // object's pose, then moves it onto the parent's child TypeN, where N is the
                    // case's room-type number. The level part of the name only picks the folder.
                    switch (visualizerName) {
                        case "Level1_RoomType1":
                            // Instantiate is given no parent here, so the copy's localPosition is
                            // in world space and the next line places it exactly on the anchor's
                            // world position.
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            // Requires the parent to have a child named Type1 carrying a
                            // RectTransform; the spawn position passed to Instantiate is
                            // overwritten.
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType6":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType6"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type6").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType7":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType7"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type7").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level1_RoomType8":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level1/Level1_RoomType8"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type8").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        // Level 3 cases reuse the anchor names Type1 to Type7, the same children
                        // the Level 1 cases look up.
                        case "Level3_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level3_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level3_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level3_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                        break;
                        case "Level3_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType6":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType6"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type6").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level3_RoomType7":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level3/Level3_RoomType7"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type7").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        // Level 4 covers four room types.
                        case "Level4_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            // Reads the anchor's plain Transform instead of fetching a
                            // RectTransform, so this anchor needs no RectTransform; the value is
                            // the same kind of world position the other cases copy.
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type3").transform.position;
                            objectInstantiated = true;
                            break;
                        case "Level4_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level4/Level4_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type4").transform.position;
                            objectInstantiated = true;
                            break;
                        // Level 5 covers five room types, anchored on Type1 to Type5.
                        case "Level5_RoomType1":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType1"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type1").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType2":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType2"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type2").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType3":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType3"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type3").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType4":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType4"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type4").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        case "Level5_RoomType5":
                            objToInstantiate = Instantiate(Resources.Load("Prefabs/RoomLight/Level5/Level5_RoomType5"), gameObject.transform.position, transform.rotation) as GameObject;
                            objToInstantiate.transform.localPosition = gameObject.transform.parent.FindChild("Type5").GetComponent<RectTransform>().position;
                            objectInstantiated = true;
                            break;
                        // Unknown keys spawn nothing, but the timer still runs, so the light goes
                        // through its full timing and cooldown with no visual.
                        default:
                            break;
                     }
                 }
            }
            else if(timer >= lightDuration) {
                // This runs every frame of the cooldown, not just once; the first call removes the
                // overlay and later calls find it destroyed. A light that showed none skips it.
                if (objToInstantiate)
                    Destroy(objToInstantiate.gameObject);
                // The cooldown starts only once timer has reached lightDuration. timer is not
                // advanced here, so this branch repeats every frame until the countdown ends; for
                // example, coolDownDuration 3 at 60 fps takes about 180 frames.
                coolDownTimer -= Time.deltaTime;
                // With coolDownDuration 0, the first cooldown frame already ends it.
                if(coolDownTimer <= 0)
                {
                    // These four fields go back to their Start values so the next trigger spawns a
                    // fresh overlay and times a full cycle; visualizerName is kept.
                    timer = 0;
                    coolDownTimer = coolDownDuration;
                    triggerOn = false;
                    objectInstantiated = false;
                }
            }
        } 
	}
}
