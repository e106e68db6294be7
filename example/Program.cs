// Starts the game at its main menu on the Unity stand-in, doing Unity's part, and plays its start
// as a player would: New Game, the intro, the help's button, a walk to a desk and the interact button.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static string shown;
    static string scene;

    public static void Main()
    {
        Scenes.Register();
        Host.Seed(7);
        SceneManager.LoadScene("MainMenu");
        Play(1);
        GameObject.Find("Menu").GetComponent<SceneButtonControl>().GoToGamePlay();
        Play(2);

        Dialogue dialogue = GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>();
        while (dialogue.displaying)
        {
            Play(2);
            dialogue.Next();
        }
        Play(1.5f);
        GameManager.instance.ChangeSceneWithFade("Floor_01");
        Play(3);

        // Drag the joystick down for half a second, towards Desk 3, then let go.
        JoyControl joy = GameObject.Find("Joystick").GetComponent<JoyControl>();
        for (int i = 0; i < 25; i++)
        {
            Host.Touch(new Vector2(150, 100));
            joy.OnDragging();
            Play(0.02f);
        }
        joy.ReturnOrigin();
        Console.WriteLine("Character at " + CharacterManager.instance.transform.position);

        GamePlayButtonControls controls = GameObject.Find("Controls").GetComponent<GamePlayButtonControls>();
        controls.Interaction();
        Play(2);
        if (!dialogue.displaying)
        {
            // A search that found nothing says so on the next try.
            controls.Interaction();
            Play(2);
        }
    }

    /// <summary>Steps the loop for the given seconds and prints each scene that loads and each line the
    /// dialogue box shows.</summary>
    static void Play(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / 0.02f)); i++)
        {
            if (Host.Scene != scene)
            {
                scene = Host.Scene;
                Console.WriteLine("Scene: " + scene);
            }
            Host.Step(0.02f);
            GameObject canvas = GameObject.Find("Canvas");
            Transform box = canvas ? canvas.transform.FindChild("Dialogue") : null;
            Dialogue dialogue = box ? box.GetComponent<Dialogue>() : null;
            string line = dialogue && dialogue.displaying ? dialogue.GetCurrentText() : null;
            if (line != null && line != shown)
            {
                Console.WriteLine("Dialogue: " + line);
            }
            shown = line;
        }
    }
}
