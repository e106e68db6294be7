using UnityEngine;
using UnityEngine.UI;

public class Battery : ItemBase {
	public int replenishAmount;

    public override void PickUp()
    {

    }

    public override void Use()
	{
		// Sets battery life to the amount rather than adding to it.
		CharacterManager.instance.batteryLife = replenishAmount;
		stack--;
	}		
}
