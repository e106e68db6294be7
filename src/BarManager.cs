/*
 * Each frame, picks a health-bar sprite and a battery-bar sprite from the player's current health
 * and battery values, which it reads from CharacterManager. Start registers a singleton and splits
 * each maximum of 100 into equal-width bands. Update turns each value into a band number and loads
 * the matching sprite from Resources into that bar's Image overrideSprite. Two getters expose the
 * band numbers from the most recent frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarManager : MonoBehaviour {

    /// <summary>
    /// Shared singleton: the first instance claims it in Start, and any later instance destroys its
    /// own game object.
    /// </summary>
    public static BarManager instance;

    public GameObject healthBar;
    public GameObject batteryBar;

    private int hpImageNumber;
    private int battImageNumber;

    private int numberOfImageForHP;
    private int numberOfImageForBattery;
    private int rangeForHP;
    private int rangeForBattery;

    private float maxHP;
    private float maxBattery;
   
    // Use this for initialization
    void Start ()
    {

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        hpImageNumber = 1;
        battImageNumber = 1;
        numberOfImageForHP = 3;
        numberOfImageForBattery = 4;

        maxHP = 100;
        maxBattery = 100;
        // Integer division: 100 / 3 gives 33 and 100 / 4 gives 25, so HP bands are 33 units wide
        // and battery bands are 25 units wide.
        rangeForHP = (int) maxHP / numberOfImageForHP;
        rangeForBattery = (int) maxBattery / numberOfImageForBattery;
        
    }

    // Update is called once per frame
    void Update ()
    {
        // A band number outside 0 to 4 matches no case below, so the bar keeps whatever sprite it
        // showed last.
        hpImageNumber = (int)Mathf.Ceil(CharacterManager.instance.healthPoint / rangeForHP);
        battImageNumber = (int)Mathf.Ceil(CharacterManager.instance.batteryLife / rangeForBattery);

        // Band numbers map to sprite names in reverse: band 0 loads health4, and bands 3 and 4
        // both load health1.
        switch (hpImageNumber)
        {
                case 0:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health4");
                break;

                case 1:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health3");
                break;

                case 2:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health2");
                break;

                case 3:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health1");
                break;

                case 4:
                healthBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/HP/health1");
                break;
        }

        // The battery has one sprite per band from 0 to 4, and band 0 loads battery5.
        switch (battImageNumber)
        {
            case 0:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery5");
                
                    break;

            case 1:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery4");
                break;

            case 2:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery3");
                break;

            case 3:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery2");
                break;

            case 4:
                batteryBar.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("GameAssets/GUI/Battery/battery1");
                break;
        }
    }

    /// <summary>
    /// Returns the band computed in the last Update, not the raw health value.
    /// </summary>
    public int GetHPImageNumber()
    {
        return hpImageNumber;
    }

    public int GetBatteryImageNumber()
    {
        return battImageNumber;
    }

}
