using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Per-scene manager. It numbers each interactable object as it registers, places the key items and
/// the locked door once per level load, may spawn one boss, and writes a 0/1 used flag per object
/// into GameManager.levelInfo[level - 1].
/// </summary>
public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Next ID to hand out in AddObject. It is reset in Awake, so IDs restart at 0 in every level.
	/// </summary>
	public static int uniqueID;

	public static LevelManager instance = null;

	public int level;

	// Contain a list of object in the level
	public List<InteractableObject> objects;

	public LayerMask interactableLayer;

	public InteractableObject[] keySpawns;

	public InteractableObject[] lockedDoors;

    public Transform[] bossSpawns;

	private float spawnTime;

	public float spawnChance;

    // Set if the boss alredy spawn to make sure no more than one spawn
    private bool bossSpawn;

	// Set a key has spawn to prevent random spawn multiply time
	private bool keySpawn;

	// Keep track with object already spawn
	private List<int> taken;

	private void Awake()
	{
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(instance);
			instance = this;
		}

		// Saved levelInfo entries and stored key-item and door IDs are looked up by these IDs.
		// Objects must therefore register in the same order on every load of a level.
		uniqueID = 0;

		keySpawn = false;

		CharacterManager.instance.currentLevel = level;

		// Fade it at begin of the game

		GameObject.Find("Canvas").transform.FindChild("Screen Fade").GetComponent<Fader>().FadeIn();

		bossSpawn = false;

		spawnTime = 0;

		taken = new List<int>();
	}

	// Update is called once per frame
	void Update()
	{

        if(!bossSpawn)
        {
            spawnTime -= Time.deltaTime;
            if(spawnTime <= 0)
            {
                // The int overload returns 0 to 99, so a spawnChance of 25 gives a 25% chance.
                int percent = Random.Range(0, 100);

                if (percent < spawnChance && bossSpawns.Length > 0)
                {
                    int position = Random.Range(0, bossSpawns.Length);

                    GameObject boss = Instantiate(Resources.Load("Prefabs/Enemy/Boss Zombie")) as GameObject;

                    boss.transform.position = bossSpawns[position].position;

                    boss.GetComponentInChildren<IdleState>().patrolPoints = bossSpawns;
                }

                

                spawnTime = 60;

            }

            // This is set after the first roll whether or not a boss appeared, so the roll happens
            // at most once per level load.
            bossSpawn = true;

            Debug.Log(bossSpawn);
        }
		

		// Spawn key
		{
			// Key placement runs once per level load, on the first Update. It indexes objects by
			// ID, so those objects need to have registered by then.
			if (!keySpawn)
			{
				keySpawn = true;

				// Check the current level and compare to key location
				for (int i = 0; i < GameManager.instance.keyItems.Length; ++i)
				{
					// Current level is same as the key loction
					if(GameManager.instance.keyItems[i].level == level)
					{
						// Load the key item prefab by its name from game manager
						GameObject keyItem = Resources.Load("Prefabs/Item/" + GameManager.instance.keyItems[i].name) as GameObject;

						// Spawn key item at room
						if(GameManager.instance.keyItems[i].ID >= 0)
						{
							// A non-negative ID means this key was already placed, on an earlier
							// visit or in a loaded save. It goes back into the same prop instead
							// of being rerolled.
							int ID = GameManager.instance.keyItems[i].ID;
							Debug.Log(ID);
							Prop spawnObject = (Prop)objects[ID];
							spawnObject.AddKeyItem(keyItem.GetComponent<ItemBase>());

							// Locked door
							if (GameManager.instance.locked.targetName == GameManager.instance.keyItems[i].name)
							{
								int lockedID = GameManager.instance.locked.ID;

								objects[lockedID].GetComponent<Door>().LockDoor();
							}

							continue;
						}

						// Check item name for spawn point and prop
						switch (GameManager.instance.keyItems[i].name)
						{
							case "Elevator Keycard":
								 {
									// Prevenet same spawn position and get different spawn location
									int position = Random.Range(0, keySpawns.Length);

									// taken is shared by every case, so two key items never get
									// the same slot index in one level load.
									while(taken.Contains(position))
									{
										position = Random.Range(0, keySpawns.Length);

									}

                                    // Add position to taken
                                    taken.Add(position);

                                    // Because door and desk inheritance from InteractableObject
                                    // Use desk as a bridge to pass key item to door
                                    Prop spawnObject = (Prop)keySpawns[position];

									spawnObject.AddKeyItem(keyItem.GetComponent<DialogueItem>());

									Debug.Log(position + "Keycard");

									// Storing the prop ID sends later loads of this level through
									// the ID branch above.
									GameManager.instance.keyItems[i].ID = spawnObject.ID;
								}
								break;

							case "Flare":
								{
                                    // The index is drawn from lockedDoors but used for both
                                    // keySpawns and lockedDoors, which pairs a prop with a door.
                                    // keySpawns must be at least as long as lockedDoors.
                                    int position = Random.Range(0, lockedDoors.Length);

                                    while (taken.Contains(position))
                                    {
                                        position = Random.Range(0, lockedDoors.Length);
                                    }

                                    taken.Add(position);

                                    Prop spawnObject = (Prop)keySpawns[position];

									spawnObject.AddKeyItem(keyItem.GetComponent<DialogueItem>());

									// Locked door
									if (GameManager.instance.locked.targetName == "Flare")
									{

										Door lockedObject = (Door)lockedDoors[position];

										lockedObject.LockDoor();

										// Stored so the next load relocks this same door through
										// objects[lockedID].
										GameManager.instance.locked.ID = lockedObject.ID;

										Debug.Log(position + "Locked Door");
									}

									GameManager.instance.keyItems[i].ID = spawnObject.ID;

									Debug.Log(position + "Flare");
								}
								break;

							case "Radio":
								{
                                    int position = Random.Range(0, lockedDoors.Length);

                                    while (taken.Contains(position))
                                    {
                                        position = Random.Range(0, lockedDoors.Length);
                                    }

                                    taken.Add(position);

									Prop spawnObject = (Prop)keySpawns[position];

									spawnObject.AddKeyItem(keyItem.GetComponent<Radio>());

									// Locked door
									if(GameManager.instance.locked.targetName == "Radio")
									{
										Door lockedObject = (Door)lockedDoors[position];

										lockedObject.LockDoor();

										GameManager.instance.locked.ID = lockedObject.ID;

										Debug.Log(position + "Locked Door");
									}

									GameManager.instance.keyItems[i].ID = spawnObject.ID;

									Debug.Log(position + "Radio");
								}
								break;

							case "Watch":
								{
									int position = Random.Range(0, keySpawns.Length);

									while (taken.Contains(position))
									{
										position = Random.Range(0, keySpawns.Length);

									}

                                    taken.Add(position);

                                    // Because door and desk inheritance from InteractableObject
                                    // Use desk as a bridge to pass key item to door
                                    Prop spawnObject = (Prop)keySpawns[position];

									spawnObject.AddKeyItem(keyItem.GetComponent<Watch>());

									Debug.Log(position + "Watch");

									GameManager.instance.keyItems[i].ID = spawnObject.ID;
								}
								break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes one entry per registered object, in ID order: 1 if interacted, 0 if not. Level 1 maps
	/// to levelInfo[0].
	/// </summary>
	public void SaveLevel()
	{
		// No save when at Main Menu level
		if (level <= 0)
		{
			return;
		}

		// Clear already stored information
		GameManager.instance.levelInfo[level-1].Clear();

		for (int i = 0; i < objects.Count; ++i)
		{
			int used = 0;

			if(objects[i].Interacted)
			{
				used = 1;
			}

			GameManager.instance.levelInfo[level-1].Add(used);
		}
	}

	// Add each interactable object with mask in its own level
	public void AddObject(InteractableObject iObject)
	{
		// Left shift is power function, 2 to the power of X
		// Bitwise Operation, To compare mask and to compare any of the layer that is setting in a mask, the same bit as any bit in 'x' is called a bitwise & operator of x. So x & y is either non-zero (which inherently converts to true in boolean context) or zero
		if (((1 << iObject.gameObject.layer) & interactableLayer) != 0)
		{
			// Example: an object on layer 8 tests bit 1 << 8 = 256 against the mask.
			objects.Add(iObject);

			// The ID is the registration order. It equals the object's index in objects only if
			// objects was empty when the first object registered.
			iObject.ID = uniqueID++;

			// When start new game, game manager does not has the level information.
			//Prevent call to Interated and reload it to the level frist
			if (GameManager.instance.levelInfo[level - 1].Count > 0)
			{
				// Interated variable is get change in the Update() in Door/Item script
				// Check regarding item ID
				iObject.Interacted = GameManager.instance.levelInfo[level - 1][iObject.ID] != 0;

				// Check if the item is a drip
				Drip drip = iObject.GetComponent<Drip>();

				// Interacted object is a drip that has been used
				// Use its visual change function here
				if (drip && iObject.Interacted)
				{
					// Restores the used look of a drip that was already used before this level
					// was reloaded.
					drip.Used();
				}
			}
		}
	}
}
