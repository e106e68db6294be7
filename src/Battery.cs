using UnityEngine;
using UnityEngine.UI;

public class Battery : ItemBase {
	public int replenishAmount;

    public override void PickUp()
    {

    }

    public override void Use()
	{
		// Adds the amount to battery life, up to the full 100.
		CharacterManager.instance.batteryLife = Mathf.Min(CharacterManager.instance.batteryLife + replenishAmount, 100);
		stack--;
	}		
}
