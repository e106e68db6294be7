using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Copies the values saved in PlayerPrefs into CharacterManager and GameManager. Only after that
/// does it load the saved floor scene.
/// </summary>
public class LoadGame : MonoBehaviour
{
	// Allow not destroy on load
	public string[] objectsNotToDestroy;

	// Use this for initialization
	void Start()
	{
		// Load character detail
		// Load Frist for fix position of save game
		CharacterManager.instance.healthPoint = PlayerPrefs.GetFloat("Player Health");

		CharacterManager.instance.batteryLife = PlayerPrefs.GetFloat("Player Battery Life");

		CharacterManager.instance.direction.x = PlayerPrefs.GetFloat("Player View X");

		CharacterManager.instance.direction.y = PlayerPrefs.GetFloat("Player View Y");

		float xPos, yPos;

		xPos = PlayerPrefs.GetFloat("Player Position X");

		yPos = PlayerPrefs.GetFloat("Player Position Y");

		// The character sits at z -3. The camera is placed at the same x and y with z -10, so it
		// starts centred on the player.
		Vector3 pos = new Vector3(xPos, yPos, -3);

		// Save game position based on the position of camera and chacracter
		CharacterManager.instance.transform.position = pos;

		pos.z = -10;

		GameObject.Find("Main Camera").transform.position = pos;

		// Load current level
		CharacterManager.instance.currentLevel = PlayerPrefs.GetInt("Current Level");
		// Example: a saved level of 3 loads "Floor_03" at the end of Start.
		int Level = CharacterManager.instance.currentLevel;

		// Load game inventory
		for (int i = 0; i < CharacterManager.instance.inventory.maxSize; ++i)
		{
			string item = PlayerPrefs.GetString("Inventory Slot " + i.ToString());

			// GetString returns an empty string for a missing key, so empty or never-saved slots
			// are skipped.
			if( item != "")
			{
				int stack = PlayerPrefs.GetInt("Inventory Slot " + i.ToString() + " Stack");

				 GameObject newItem = Resources.Load("Prefabs/Item/" + item) as GameObject;

				newItem.GetComponent<ItemBase>().stack = stack;

				// Save inventory position first so no need to have add item sound here

				CharacterManager.instance.inventory.AddItemWithoutSound(newItem.GetComponent<ItemBase>());
			}
		}

		GameManager.instance.hours = PlayerPrefs.GetInt("Time Hour");
		GameManager.instance.helpHour = PlayerPrefs.GetInt("Time Help Hour");
		GameManager.instance.mins = PlayerPrefs.GetFloat("Time Min");
		GameManager.instance.helpMin = PlayerPrefs.GetInt("Time Help Min");

		// Prepare to new game
		for (int i = 0; i < objectsNotToDestroy.Length; ++i)
		{
			// This must run before ChangeScene so these objects survive the scene load.
			DontDestroyOnLoad(GameObject.Find(objectsNotToDestroy[i]));
		}

		// Level Infomation
		// Loading level information
		for (int i = 1; i <= 5; ++i)
		{
			int j = 0;
			while (true)
			{
				// Get the level data from the player prefs
				int levelSave = PlayerPrefs.GetInt("Level " + i.ToString() + " " + j.ToString(), -1);

				Debug.Log(levelSave);

				// Only if there is level information
				if (levelSave >= 0)
				{

					// Save the level information from the player prefs to the level prefs
					GameManager.instance.levelInfo[i-1].Add(levelSave);

					++j;
				}

				// Break out when no more level information
				else
					break;
			}
		}

		// Load game key items information
		{
			for (int i = 0; i < GameManager.instance.keyItems.Length; ++i)
			{
				// GetInt returns 0 when the key is missing.
				int level = PlayerPrefs.GetInt(GameManager.instance.keyItems[i].name + " Level");
				int ID = PlayerPrefs.GetInt(GameManager.instance.keyItems[i].name + " ID");

				GameManager.instance.keyItems[i].level = level;
				GameManager.instance.keyItems[i].ID = ID;
			}
		}

		// Load game locked door information
		{
			int level = PlayerPrefs.GetInt("Locked Level");
			int ID = PlayerPrefs.GetInt("Locked ID");
			string target = PlayerPrefs.GetString("Locked Target");

			GameManager.instance.locked.level = level;
			GameManager.instance.locked.ID = ID;
			GameManager.instance.locked.targetName = target;
		}


		// After load all should required, load the last save level
		GameManager.instance.ChangeScene("Floor_0" + Level.ToString());
	}
}
