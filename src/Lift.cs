using UnityEngine;

public class Lift : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        // Starts hidden and appears only when something activates it again.
        gameObject.SetActive(false);
    }
}
