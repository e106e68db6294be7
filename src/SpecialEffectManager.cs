using UnityEngine;

/// <summary>
/// Turns the distorted-border effect on whenever the HP image number is below 2, and off again
/// otherwise.
/// </summary>
public class SpecialEffectManager : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        lowHealthSpecialEffect.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
	
        // Checked every frame, so healing above the threshold hides the effect again.
        if(BarManager.instance.GetHPImageNumber() < 2)
        {
            lowHealthSpecialEffect.SetActive(true);
        }
        else
            lowHealthSpecialEffect.SetActive(false);

	}

    //Distorted Borders
    public GameObject lowHealthSpecialEffect;
}
