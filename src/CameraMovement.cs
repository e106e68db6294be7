/*
 * Makes the camera follow the player at an offset while keeping its own depth.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject player;
    public Vector3 offset;
    public float LerpReactionSpeed;

    void Start()
    {
        if(LerpReactionSpeed <= 0)
            LerpReactionSpeed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 desiredPosition = player.GetComponent<Transform>().position + offset;
        desiredPosition.z = transform.position.z;
        // Moves a tenth of the remaining gap each frame: at 10 units away, it moves 1.
        transform.position = Vector3.Lerp(transform.position, desiredPosition, 0.1f);
    }
}
