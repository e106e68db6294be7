using UnityEngine;

public class Bloodbag : ItemBase
{
    public int healAmount;

    public override void PickUp()
    {

    }

    public override void Use()
    {
        // Sets health to healAmount rather than adding to it.
        CharacterManager.instance.healthPoint = healAmount;
        stack--;
    }
}
