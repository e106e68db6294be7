/*
 * Turns touch drags on an on-screen joystick into the player's movement direction. OnDragging
 * reads the first touch, places the knob within the background's radius and writes the normalized
 * offset to CharacterManager.direction. ReturnOrigin recenters the knob and stops the character.
 * Update pushes the character's Rigidbody2D along that direction while moving, and feeds the
 * direction and the moving flag to the animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyControl : MonoBehaviour
{
    public GameObject character;

    public GameObject joystick_FG;
    public GameObject joystick_BG;

    Vector3 direction;
    bool isMoving;

    /// <summary>
    /// While set, drags are ignored; DisableUI sets it together with disabling this component.
    /// </summary>
    public bool pause;
    Animator anim;

    void Start()
    {
        direction = Vector3.up;

        pause = false;

        anim = character.GetComponent<Animator>();
    }

    public void OnDragging()
    {
        // Only touch 0 steers, so with several fingers down the first touch wins.
        Touch touch = Input.GetTouch(0);
        Vector3 position = new Vector3(touch.position.x, touch.position.y, 1);

        if (pause)
        {
            return;
        }

        float distance = Vector2.Distance(position, joystick_BG.GetComponent<RectTransform>().position);
        // The radius is half the background's width, so a width of 200 gives a radius of 100.
        // Inside it, the knob sits exactly under the finger.
        if (distance < joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2)
        {
            joystick_FG.GetComponent<RectTransform>().position = position;
            direction = position - joystick_BG.transform.position;
            direction = Vector3.ClampMagnitude(direction, joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2);
        }
        else
        {
            // Outside the radius, the offset is clamped and the knob sits on the rim toward the
            // finger. A finger 150 units to the right puts the knob 100 units to the right.
            direction = position - joystick_BG.transform.position;
            direction = Vector3.ClampMagnitude(direction, joystick_BG.GetComponent<RectTransform>().sizeDelta.x / 2);
            joystick_FG.GetComponent<RectTransform>().position = joystick_BG.GetComponent<RectTransform>().position + direction;
        }

        // Zeroing z keeps the normalized direction a unit vector in the 2D plane.
        direction.z = 0;
        CharacterManager.instance.direction = direction.normalized;
        isMoving = true;
    }

    public void ReturnOrigin()
    {
        joystick_FG.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 1);
        isMoving = false;
        CharacterManager.instance.Stop();
    }

    void Update()
    {
        if (!joystick_FG.GetComponent<RectTransform>().anchoredPosition.Equals(Vector3.zero) && isMoving)
        {
            // Adds a force of movementSpeed along the unit direction on every frame the stick is
            // held.
            character.GetComponent<Rigidbody2D>().AddForce(CharacterManager.instance.direction * CharacterManager.instance.movementSpeed);
            CharacterManager.instance.Move();
        }
        
        anim.SetFloat("ViewX", CharacterManager.instance.direction.x);
        anim.SetFloat("ViewY", CharacterManager.instance.direction.y);
        anim.SetBool("isMoving", isMoving);
        
    }
}
