using UnityEngine;

public class Bloodbag : ItemBase
{
    public int healAmount;

    public override void PickUp()
    {

    }

    public override void Use()
    {
        // Adds healAmount to health, up to the full 100.
        CharacterManager.instance.healthPoint = Mathf.Min(CharacterManager.instance.healthPoint + healAmount, 100);
        stack--;
    }
}
