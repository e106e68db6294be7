/*
 * Handles the gameplay buttons for the flashlight and for interacting, and drains the battery
 * while the light is on. Each Update rebuilds a debug line from the character along
 * CharacterManager's direction and subtracts batteryDrainRate per second from the shared
 * batteryLife. LightSwitch toggles the flashlight object and tells CharacterManager. Interaction
 * linecasts the stored segment for a room light switch, then separately raycasts against
 * interactableMask for an InteractScript. It uses the segment from the latest Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayButtonControls : MonoBehaviour {
    
    /// <summary>
    /// Starts true, so the flashlight counts as on and the battery drains until the first
    /// LightSwitch call.
    /// </summary>
    bool lightToggler;
    int flicker;
    float flickerTimer;
    float flickerCooldownTimer;

    public GameObject flashlight;
    public GameObject character;

    private Vector2 raycast_Start;
    private Vector2 raycast_End;
    public float raycast_Distance;

    GameObject gameObjDetected;
    RaycastHit2D objDetected;
    GameObject roomNumber;

    public LayerMask interactableMask;

    public float batteryDrainRate;

    void Start()
    {

        lightToggler = true;
        flickerCooldownTimer = 0;
       

        // A distance of zero or less would make every cast zero-length, so it falls back to 1.
        if (raycast_Distance <= 0)
            raycast_Distance = 1;
    }

    void Update()
    {

        RayCasting();
		if(lightToggler && CharacterManager.instance.batteryLife > 0)
        {
            // Drains batteryDrainRate units per second; at a rate of 2, a full 100 empties in 50
            // seconds. Only the value before subtraction is checked, so the last frame can take it
            // slightly below 0.
            CharacterManager.instance.batteryLife -= batteryDrainRate*Time.deltaTime;
        }

    }

    /// <summary>
    /// The bounds helpers offset the rect's position by its full sizeDelta in each direction,
    /// giving a box twice the rect's size around that position.
    /// </summary>
    float GetMinY(Image skillsImage)
    {
        return skillsImage.rectTransform.position.y - skillsImage.rectTransform.sizeDelta.y;
    }
    float GetMinX(Image skillsImage)
    {
        return skillsImage.rectTransform.position.x - skillsImage.rectTransform.sizeDelta.x;
    }
    float GetMaxY(Image skillsImage)
    {
        return skillsImage.rectTransform.position.y + skillsImage.rectTransform.sizeDelta.y;
    }
    float GetMaxX(Image skillsImage)
    {
        return skillsImage.rectTransform.position.x + skillsImage.rectTransform.sizeDelta.x;
    }

    public void LightSwitch()
    {
        if (lightToggler)
        {
            flashlight.SetActive(false);
            CharacterManager.instance.TurnOffLIght();
            lightToggler = false;
        }
        else if (!lightToggler)
        {
            flashlight.SetActive(true);
            CharacterManager.instance.TurnOnLIght();
            lightToggler = true;
        }
    }

    void RayCasting()
    {
        raycast_Start.x = character.GetComponent<Transform>().position.x;
        raycast_Start.y = character.GetComponent<Transform>().position.y;

        // The end point is the start plus raycast_Distance along the facing direction, which
        // JoyControl stores as a unit vector.
        raycast_End.y = raycast_Start.y + raycast_Distance * CharacterManager.instance.direction.y;
        raycast_End.x = raycast_Start.x + raycast_Distance * CharacterManager.instance.direction.x;

        if (Vector2.Distance(raycast_Start, raycast_End) > raycast_Distance)
            raycast_End = Vector2.ClampMagnitude(raycast_End, raycast_Distance)+raycast_Start;

        Debug.DrawLine(raycast_Start, raycast_End, Color.red);
    }

    public void Interaction()
    {
        // The cast is masked to the switch layer, so a nearer collider of another layer is passed over.
        objDetected = Physics2D.Linecast(raycast_Start, raycast_End, 1 << LayerMask.NameToLayer("RoomLightSwitch"));
        if (objDetected)
        {
            // Every collider on the switch layer needs a RoomLight component; otherwise roomlight
            // is null here.
            RoomLight roomlight = (RoomLight)objDetected.collider.gameObject.GetComponent(typeof(RoomLight));
            roomlight.interact();
        }

        // This cast runs whether or not the first one hit, so a single press can trigger both a
        // light switch and an interactable.
        RaycastHit2D hit = Physics2D.Raycast(CharacterManager.instance.transform.position, CharacterManager.instance.direction, raycast_Distance, interactableMask);
        if(hit)
        {
            // Every collider in interactableMask needs an InteractScript component for this call.
            hit.collider.GetComponent<InteractScript>().Interact();
        }
    }
}
