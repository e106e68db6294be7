using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty stand-in with the example's scenes registered.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
    }

    protected static Dialogue Dialogue
    {
        get { return GameObject.Find("Canvas").transform.FindChild("Dialogue").GetComponent<Dialogue>(); }
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    /// <summary>The item prefab's own component, as the game hands it out.</summary>
    protected static T Item<T>(string name) where T : ItemBase
    {
        return Resources.Load<GameObject>("Prefabs/Item/" + name).GetComponent<T>();
    }

    protected static void AddTo(string scene, Action extra)
    {
        Action build = Host.Scenes[scene];
        Host.Scenes[scene] = () => { build(); extra(); };
    }

    /// <summary>A new game, its intro read, on the given floor; key items go to the listed levels
    /// (Radio, Flare, Watch, Elevator Keycard), else to none.</summary>
    protected static void Play(int level = 1, params int[] keyLevels)
    {
        SceneManager.LoadScene("NewGame");
        Host.Step();
        while (Dialogue.displaying)
        {
            Dialogue.Next();
        }
        for (int i = 0; i < 4; i++)
        {
            GameManager.instance.keyItems[i].level = i < keyLevels.Length ? keyLevels[i] : 0;
        }
        SceneManager.LoadScene("Floor_0" + level);
        Host.Step();
    }

    /// <summary>Drags the joystick from its centre by offset for the given seconds, then lets go.</summary>
    protected static void Walk(Vector2 offset, float seconds)
    {
        JoyControl joy = Find<JoyControl>("Joystick");
        for (float t = 0; t < seconds - 1e-4f; t += 0.02f)
        {
            Host.Touch(new Vector2(150, 150) + offset);
            joy.OnDragging();
            Host.Step();
        }
        joy.ReturnOrigin();
    }

    protected static void Face(Vector3 direction)
    {
        CharacterManager.instance.direction = direction;
        Host.Step();
    }

    protected static void Interact()
    {
        Find<GamePlayButtonControls>("Controls").Interaction();
        Host.Run(1);
    }
}
