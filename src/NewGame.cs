using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the listed objects across scene loads and plays the intro message. It then shows the help
/// object.
/// </summary>
public class NewGame : MonoBehaviour
{
	public string[] objectsNotToDestroy;

	public Dialogue dialogue;

	public GameObject help;

	public string[] message;

	public float delayHelp; 

	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < objectsNotToDestroy.Length; ++i)
		{
			DontDestroyOnLoad(GameObject.Find(objectsNotToDestroy[i]));
		}
		dialogue.AddText(message);

		dialogue.BeginDisplay(0);
	}

	void Update()
	{
		// Help appears once the dialogue stops displaying. Its button stays disabled until
		// delayHelp seconds have passed after that.
		if (!help.activeSelf && !dialogue.displaying)
		{
			help.SetActive(true);
		}

		if(help.activeSelf)
		{
			delayHelp -= Time.deltaTime;


			// Add a delay here to prevent player spam button
			// When new game, the game will enable to input pressure
			if (delayHelp <= 0)
				help.GetComponent<Button>().enabled = true;
		}
	}
}
