/*
 * End-to-end tests of the game's scene flow: the main menu and its buttons, the new-game intro,
 * dialogue paging, saving and continuing, death, the credits, the rooftop escape and the in-game
 * clock. Each test loads scenes by name through SceneManager or the helpers of GameTest. It
 * advances time with Host.Run and Host.Step, and checks the current scene, PlayerPrefs and the
 * state of GameManager and CharacterManager. SaveGame is shared: it leaves a written save, and
 * both the save test and the continue test start from it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FlowTests : GameTest
{
    [Fact]
    public void MainMenuFadesInAndItsButtonsLoadTheirScenes()
    {
        // A stored SAVE of 1 makes the menu show its Continue button.
        PlayerPrefs.SetInt("SAVE", 1);
        SceneManager.LoadScene("MainMenu");
        Image fade = Find<Image>("Fade");
        // The menu opens fully faded, and by 1.1 s the fade image has turned itself off.
        Assert.Equal(1f, fade.color.a);
        Assert.True(GameObject.Find("Continue").activeSelf);
        Host.Run(1.1f);
        Assert.False(fade.enabled);

        SceneButtonControl menu = Find<SceneButtonControl>("Menu");
        menu.ResetSave();
        Assert.Equal(0, PlayerPrefs.GetInt("SAVE"));
        GameObject bgm = GameObject.Find("BGM(Clone)");
        menu.GoToCredits();
        // The credits scene loads between 1.7 s and 1.9 s after the button, once the fade-out has
        // run.
        Host.Run(1.7f);
        Assert.Equal("MainMenu", Host.Scene);
        Host.Run(0.2f);
        Assert.Equal("Credits", Host.Scene);
        // The BGM object survives the scene change. On the return to the menu it is the same
        // instance, so the menu does not make a second one.
        Assert.True(bgm);

        SceneManager.LoadScene("MainMenu");
        Assert.Same(bgm, GameObject.Find("BGM(Clone)"));
        // ResetSave cleared SAVE above, so Continue is gone when the menu is reloaded.
        Assert.Null(GameObject.Find("Continue"));
        Assert.Equal(new Vector3(0, -100, 0), GameObject.Find("Credits").transform.position);
        Find<SceneButtonControl>("Menu").GoToGamePlay();
        // Starting gameplay destroys the BGM at once. The check relies on Unity's
        // destroyed-object-is-false conversion.
        Assert.False(bgm);
        Host.Run(1.9f);
        Assert.Equal("NewGame", Host.Scene);
    }

    [Fact]
    public void NewGameKeepsThePlayerShowsTheIntroThenTheHelpAndDrawsTheKeys()
    {
        SceneManager.LoadScene("NewGame");
        Host.Step();
        Assert.Equal("Where am I?", Dialogue.GetCurrentText());
        GameObject help = Find<NewGame>("NewGame").help;
        // Two Next calls get through the intro. The help panel then shows with its button
        // disabled, and the button is enabled after a second.
        Dialogue.Next();
        Dialogue.Next();
        Host.Step();
        Assert.True(help.activeSelf);
        Assert.False(help.GetComponent<Button>().enabled);
        Host.Run(1);
        Assert.True(help.GetComponent<Button>().enabled);

        GameManager manager = GameManager.instance;
        // A new game sets the help hour between 10 and 21. It also places the four key items on
        // levels 1 to 5, with the Radio and the Flare never on level 2.
        Assert.InRange(manager.helpHour, 10, 21);
        Assert.Equal(new[] { "Radio", "Flare", "Watch", "Elevator Keycard" }, Array.ConvertAll(manager.keyItems, k => k.name));
        Assert.All(manager.keyItems, k => Assert.InRange(k.level, 1, 5));
        Assert.NotEqual(2, manager.keyItems[0].level);
        Assert.NotEqual(2, manager.keyItems[1].level);
        // The locked door's target is the Radio or the Flare, and the door sits on the same level
        // as that item.
        Key target = Array.Find(manager.keyItems, k => k.name == manager.locked.targetName);
        Assert.Contains(target.name, new[] { "Radio", "Flare" });
        Assert.Equal(target.level, manager.locked.level);

        GameObject character = GameObject.Find("Character");
        // The character, GameManager and every kept object are carried through into Floor_01 as
        // the same instances.
        manager.ChangeSceneWithFade("Floor_01");
        Host.Run(1.9f);
        Assert.Equal("Floor_01", Host.Scene);
        Assert.Same(character, GameObject.Find("Character"));
        Assert.Same(manager, GameManager.instance);
        foreach (string kept in Scenes.KeptObjects)
        {
            Assert.NotNull(GameObject.Find(kept));
        }
    }

    [Fact]
    public void DialogueTypesOutAndPagesWithDisabledControls()
    {
        Play();
        Dialogue.AddText(new[] { "Hello", "World" });
        Dialogue.BeginDisplay();
        // After two 0.03 s steps only one letter is typed, and the full word shows by about 0.3 s
        // later.
        Host.Step(0.03f, 2);
        Assert.Equal("H", Find<Text>("Text").text);
        JoyControl joy = Find<JoyControl>("Joystick");
        // While text is shown, the joystick is paused and the Interact button cannot be pressed.
        Assert.True(joy.pause);
        Assert.False(Find<Button>("Interact Button").interactable);
        Host.Run(0.3f);
        Assert.Equal("Hello", Find<Text>("Text").text);

        Host.Key(KeyCode.F);
        Host.Run(0.3f);
        Assert.Equal("World", Dialogue.GetDisplayText());
        // G is pressed twice with a step between them, so both presses count. Paging back from the
        // second line returns to index 0.
        Host.Key(KeyCode.G);
        Host.Step();
        Host.Key(KeyCode.G);
        Host.Run(0.3f);
        Assert.Equal(0, Dialogue.index);
        Assert.Equal("Hello", Dialogue.GetDisplayText());
        Dialogue.Next();
        Dialogue.Next();
        // Closing the last page hides the dialogue and gives both controls back.
        Assert.False(Dialogue.gameObject.activeSelf);
        Assert.True(joy.enabled);
        Assert.True(Find<Button>("Interact Button").interactable);
    }

    /// <summary>Saves through the save point and its panel's Yes: at 10:37, the helicopter at 14:25, two
    /// batteries, Desk 4 searched and the Radio and the Flare placed on floor 1.</summary>
    static void SaveGame()
    {
        // Play(1, 1, 1) puts the Radio and the Flare on floor 1 and leaves the other key items on
        // no level.
        Play(1, 1, 1);
        Battery battery = Item<Battery>("Battery");
        // Stack 1 added twice leaves one Battery slot with a stack of 2, and the save test reads
        // that back.
        battery.stack = 1;
        CharacterManager.instance.inventory.AddItem(battery);
        CharacterManager.instance.inventory.AddItem(battery);
        // The first interaction happens here, facing down, and its dialogue is dismissed before
        // the player moves on to the save point.
        CharacterManager.instance.transform.position = new Vector3(3, -1.5f, -3);
        Face(-Vector3.up);
        Interact();
        Dialogue.Next();
        CharacterManager.instance.transform.position = new Vector3(6, -1.5f, -3);
        Face(-Vector3.up);
        GameManager.instance.hours = 10;
        GameManager.instance.mins = 37;
        GameManager.instance.helpHour = 14;
        GameManager.instance.helpMin = 25;
        Find<GamePlayButtonControls>("Controls").Interaction();
        // Opening the save panel pauses the game, and Save is only called while it is paused.
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.instance.State);
        Find<Save>("Save").SaveGame();
    }

    [Fact]
    public void SavePointWritesTheGameAndResumesIt()
    {
        SaveGame();
        Assert.Equal(1, PlayerPrefs.GetInt("SAVE"));
        Assert.Equal("Game has been saved.", Dialogue.GetCurrentText());
        // Saving removes the Save object, and the save point is still found again at the later
        // interaction.
        Assert.Null(GameObject.Find("Save"));
        Assert.Equal(37f, PlayerPrefs.GetFloat("Time Min"));
        Assert.Equal(25, PlayerPrefs.GetInt("Time Help Min"));
        Assert.Equal("Battery", PlayerPrefs.GetString("Inventory Slot 0"));
        Assert.Equal(2, PlayerPrefs.GetInt("Inventory Slot 0 Stack"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level 1 3"));
        Host.Run(1);
        // The clock resumes after saving and gains about one in-game minute per real second, from
        // 37 to about 38.
        Assert.InRange(GameManager.instance.mins, 37.9f, 38.1f);

        Find<GamePlayButtonControls>("Controls").Interaction();
        // Choosing No on the panel puts the game back in RUN within a second.
        Find<Save>("Save").No();
        Host.Run(1);
        Assert.Equal(GameManager.GameState.RUN, GameManager.instance.State);
    }

    [Fact]
    public void ContinueRestoresTheSavedGame()
    {
        SaveGame();
        int radio = GameManager.instance.keyItems[0].ID;
        // Kept objects would otherwise survive into the menu, so they are destroyed first.
        // Continue then has to rebuild the game from PlayerPrefs alone.
        foreach (string kept in Scenes.KeptObjects)
        {
            UnityEngine.Object.Destroy(GameObject.Find(kept));
        }
        SceneManager.LoadScene("MainMenu");
        Find<SceneButtonControl>("Menu").GoToContinue();
        // Two seconds covers the fade and the load, and one more step lets the restored scene
        // settle before it is checked.
        Host.Run(2);
        Host.Step();

        Assert.Equal("Floor_01", Host.Scene);
        Assert.Equal(new Vector3(6, -1.5f, -3), CharacterManager.instance.transform.position);
        Assert.Equal(10, GameManager.instance.hours);
        // The minutes come back near 37, so the time read back is the time that was saved.
        Assert.InRange(GameManager.instance.mins, 37, 37.5f);
        Assert.Equal(14, GameManager.instance.helpHour);
        Assert.Equal(25, GameManager.instance.helpMin);
        ItemBase item = CharacterManager.instance.inventory.items[0];
        Assert.Equal("Battery", item.itemName);
        Assert.Equal(2, item.stack);
        Assert.True(Find<Prop>("Desk 4").Interacted);
        Assert.Equal(radio, GameManager.instance.keyItems[0].ID);
        // The Radio's ID indexes LevelManager.objects to the prop holding it, and the locked
        // door's ID likewise finds a door that is still locked.
        Prop desk = (Prop)LevelManager.instance.objects[radio];
        Assert.Equal("Radio", desk.itemsContained[0].itemName);
        Assert.True(((Door)LevelManager.instance.objects[GameManager.instance.locked.ID]).locked);
    }

    [Fact]
    public void DeathFadesToGameOverAndALateTapGoesToTheMainMenu()
    {
        Play();
        Host.Run(1);
        // Death is tested on Floor_02, reached through a fade and given three seconds to load.
        GameManager.instance.ChangeSceneWithFade("Floor_02");
        Host.Run(3);
        CharacterManager.instance.healthPoint = 0;
        Host.Run(0.5f);
        // The game-over screen is hidden at 0.5 s after death and shown by 1.2 s, and at that
        // point the game is paused.
        Assert.False(CharacterManager.instance.gameOver.activeSelf);
        Host.Run(0.7f);
        Assert.True(CharacterManager.instance.gameOver.activeSelf);
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.instance.State);

        // A click right after game over keeps the floor loaded. Only a click three seconds later
        // goes to the menu and removes the character and GameManager.
        Host.Click();
        Host.Step();
        Assert.Equal("Floor_02", Host.Scene);
        Host.Run(3);
        Host.Click();
        Host.Step();
        Assert.Equal("MainMenu", Host.Scene);
        Assert.Null(GameObject.Find("Character"));
        Assert.False(GameManager.instance);
    }

    [Fact]
    public void CreditsScrollFasterWhileHeldThenReturnToTheMenu()
    {
        SceneManager.LoadScene("Credits");
        RectTransform credits = Find<RectTransform>("Credits");
        Host.Run(5);
        // After 5 s the credits have scrolled to about y = -2040.
        Assert.InRange(credits.anchoredPosition.y, -2050, -2030);
        ScrollingTopDown scrolling = credits.GetComponent<ScrollingTopDown>();
        scrolling.IncreaseSpeed();
        Host.Run(0.5f);
        // Holding for 0.5 s moves them to -1080, which is 960 units in half a second.
        scrolling.OriginalSpeed();
        Assert.Equal(-1080, credits.anchoredPosition.y, 1);
        Host.Run(1.9f);
        // The credits go back to the menu 1.9 s after that.
        Assert.Equal("MainMenu", Host.Scene);
    }

    [Fact]
    public void EscapeNeedsTheHelicopterAndTheKeyItem()
    {
        // The roof escape on Floor_05 is built with the Flare as its key and a one-line win
        // dialogue.
        AddTo("Floor_05", () => Scenes.Interactable<Escape>("Roof", 0, -1.5f, e =>
        {
            e.key = Item<ItemBase>("Flare");
            e.winDialogue = new[] { "They saw me!" };
        }));
        Play(5);
        GameManager.instance.helpHour = 14;
        GameManager.instance.helpMin = 30;
        // At hour 3 the help time of 14:30 has not come, which gives the night-sky line. At hour
        // 15 the helicopter line appears, but without the key the escape does not happen.
        GameManager.instance.hours = 3;
        Interact();
        Assert.Equal("I can see the night sky from up here.", Dialogue.GetCurrentText());

        GameManager.instance.hours = 15;
        Interact();
        Assert.Equal("I see the helicopter!...but they can't see me....", Dialogue.GetCurrentText());

        CharacterManager.instance.inventory.AddItem(Find<Escape>("Roof").key);
        Interact();
        // With the key held the game pauses. Two seconds later the win line shows, and dismissing
        // it loads the credits without the character.
        Assert.Equal(GameManager.GameState.PAUSE, GameManager.instance.State);
        Host.Run(2);
        Assert.Equal("They saw me!", Dialogue.GetCurrentText());
        Dialogue.Next();
        Host.Step();
        Assert.Equal("Credits", Host.Scene);
        Assert.Null(GameObject.Find("Character"));
    }

    [Fact]
    public void ClockRunsWrapsAndCallsTheHelicopter()
    {
        Play(3);
        GameManager manager = GameManager.instance;
        // Floor 3 sets the GameManager's audio volume to 0.3.
        Assert.Equal(0.3f, manager.GetComponent<AudioSource>().volume);
        manager.hours = 23;
        manager.mins = 59;
        manager.helpHour = 0;
        manager.helpMin = 10;
        // From 23:59 a little over a second wraps the hour to 0.
        Host.Run(1.1f);
        Assert.Equal(0, manager.hours);
        manager.Pause();
        Host.Run(1);
        // The clock stands still while paused, staying near 0.1 minutes.
        Assert.InRange(manager.mins, 0.09f, 0.11f);
        manager.UnPause();

        GameObject display = GameObject.Find("Portrait").transform.FindChild("Time Display").gameObject;
        display.SetActive(true);
        // At 9.5 minutes one second reaches 00:10, the help time, and the display shows "00:10"
        // while the helicopter clip plays.
        manager.mins = 9.5f;
        Host.Run(1);
        Assert.Equal("00:10", display.GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(manager.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(manager.heli, manager.GetComponent<AudioSource>().clip);

        // Setting the hour to 1 stops the clip on the next step, and the help hour reads 8
        // afterwards.
        manager.hours = 1;
        Host.Step();
        Assert.False(manager.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(8, manager.helpHour);
    }
}
