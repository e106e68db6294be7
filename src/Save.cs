/*
 * Writes the game state to PlayerPrefs and then closes the save prompt. SaveGame wipes every
 * existing key first, then stores player data, inventory, level data, the clock and key and lock
 * info, and sets a SAVE flag. It shows a confirmation through the Dialogue under Canvas and calls
 * No to hide this object, restore UI and unpause.
 */
using UnityEngine;
using System.Collections;

public class Save : MonoBehaviour {

    public void Toggle() {
        GetComponent<DisableUI>().Disable();
    }
	public void SaveGame () {
        // Wiping first matters because empty inventory slots write nothing, so a slot emptied
        // since the last save keeps no old entry.
        PlayerPrefs.DeleteAll();
        SaveCharacter();
        SaveLevel();
        // Set only after every data write above has run.
        PlayerPrefs.SetInt("SAVE", 1);
        Dialogue text = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        text.AddText("Game has been saved.");
        text.BeginDisplay(0);
        No();
	}

    void SaveCharacter() {
        PlayerPrefs.SetFloat("Player Health", CharacterManager.instance.healthPoint);
        PlayerPrefs.SetFloat("Player Battery Life", CharacterManager.instance.batteryLife);
        PlayerPrefs.SetFloat("Player View X", CharacterManager.instance.direction.x);
        PlayerPrefs.SetFloat("Player View Y", CharacterManager.instance.direction.y);
        PlayerPrefs.SetFloat("Player Position X", CharacterManager.instance.transform.position.x);
        PlayerPrefs.SetFloat("Player Position Y", CharacterManager.instance.transform.position.y);
        PlayerPrefs.SetInt("Current Level", CharacterManager.instance.currentLevel);
        Debug.Log(PlayerPrefs.GetFloat("Player Position X"));
        Debug.Log(PlayerPrefs.GetFloat("Player Position Y"));
        // Keys are per slot index, such as "Inventory Slot 2" and "Inventory Slot 2 Stack"; empty
        // slots write neither.
        for(int i = 0; i < CharacterManager.instance.inventory.maxSize; i++) {
            if (CharacterManager.instance.inventory.items[i]) {
                PlayerPrefs.SetString("Inventory Slot " + i, CharacterManager.instance.inventory.items[i].itemName);
                PlayerPrefs.SetInt("Inventory Slot " + i + " Stack", CharacterManager.instance.inventory.items[i].stack);
            }
        }
    }

    void SaveLevel() {
        // Found by name, so a GameObject called LevelManager must exist in the scene.
        GameObject.Find("LevelManager").GetComponent<LevelManager>().SaveLevel();
        // Levels are numbered 1 to 5 in the keys but indexed 0 to 4 in levelInfo; for example,
        // levelInfo[0][3] is stored as "Level 1 3".
        for (int i = 1; i <= 5; i++) {
            for (int j = 0; j < GameManager.instance.levelInfo[i - 1].Count; j++) {
                PlayerPrefs.SetInt("Level " + i + " " + j, GameManager.instance.levelInfo[i-1][j]);
                Debug.Log("Level " + i + " " + j);
            }
        }
        PlayerPrefs.SetInt("Time Hour", GameManager.instance.hours);
        // Minutes are stored as a float, unlike the integer hours and help fields.
        PlayerPrefs.SetFloat("Time Min", GameManager.instance.mins);
        PlayerPrefs.SetInt("Time Help Hour", GameManager.instance.helpHour);
        PlayerPrefs.SetInt("Time Help Min", GameManager.instance.helpMin);
        for (int i = 0; i < GameManager.instance.keyItems.Length; i++) {
            // Keys derive from each item's name, so two items sharing a name overwrite each
            // other's entries.
            PlayerPrefs.SetInt(GameManager.instance.keyItems[i].name + " Level", GameManager.instance.keyItems[i].level);
            PlayerPrefs.SetInt(GameManager.instance.keyItems[i].name + " ID", GameManager.instance.keyItems[i].ID);
            Debug.Log(GameManager.instance.keyItems[i].ID);
        }
        PlayerPrefs.SetInt("Locked Level", GameManager.instance.locked.level);
        PlayerPrefs.SetInt("Locked ID", GameManager.instance.locked.ID);
        PlayerPrefs.SetString("Locked Target", GameManager.instance.locked.targetName);
    }

    public void No() {
        gameObject.SetActive(false);
        GetComponent<DisableUI>().Enable();
        GameManager.instance.UnPause();
    }
}
