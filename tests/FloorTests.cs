using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FloorTests : GameTest
{
    /// <summary>
    /// Indices follow the order of the AudioSource components on the character.
    /// </summary>
    static AudioSource Sound(int index)
    {
        return CharacterManager.instance.GetComponents<AudioSource>()[index];
    }

    [Fact]
    public void JoystickMovesTheCharacterAndTheCameraFollows()
    {
        Play();
        Transform character = CharacterManager.instance.transform;
        Transform camera = GameObject.Find("Main Camera").transform;
        // Half a second of full downward input moves the character 1.5 units, so walking speed is
        // 3 units per second.
        Walk(new Vector2(0, -300), 0.5f);
        Assert.Equal(new Vector3(0, -1, 0), CharacterManager.instance.direction);
        Assert.Equal(-1.5f, character.position.y, 2);
        Assert.Equal(-10f, camera.position.z);
        // The camera keeps z -10 and trails the character by less than a unit.
        Assert.InRange(camera.position.y, -1.5f, -0.5f);
        Assert.Equal(Vector2.zero, Find<RectTransform>("Joystick FG").anchoredPosition);
        // Releasing the joystick recentres the knob and stops the footstep sound.
        Assert.False(Sound(0).isPlaying);

        JoyControl joy = Find<JoyControl>("Joystick");
        Host.Touch(new Vector2(190, 150));
        joy.OnDragging();
        Host.Step();
        // The knob is placed at the touch point, with z 1.
        Assert.Equal(new Vector3(190, 150, 1), Find<RectTransform>("Joystick FG").position);
        Assert.True(Sound(0).isPlaying);
        Assert.Equal(0.06f, character.position.x, 3);
        joy.ReturnOrigin();

        // While dialogue is shown, joystick input moves the character neither in x nor in y.
        Dialogue.AddText("Wait.");
        Dialogue.BeginDisplay();
        Walk(new Vector2(0, 50), 0.5f);
        Assert.Equal(0.06f, character.position.x, 3);
        Assert.Equal(-1.5f, character.position.y, 2);
    }

    [Fact]
    public void FlashlightDrainsTheBatteryLightsTheConeAndTheHudFollows()
    {
        Play();
        CharacterManager manager = CharacterManager.instance;
        GamePlayButtonControls controls = Find<GamePlayButtonControls>("Controls");
        // The flashlight starts on, so this first toggle turns it off.
        controls.LightSwitch();
        Assert.False(manager.flashLightOn);
        Assert.True(Sound(2).isPlaying);
        Assert.Null(GameObject.Find("Flashlight"));
        float battery = manager.batteryLife;
        Host.Run(1);
        // The battery does not drain while the light is off, and drains one unit per second while
        // it is on.
        Assert.Equal(battery, manager.batteryLife);
        controls.LightSwitch();
        Assert.True(Sound(3).isPlaying);
        Host.Run(1);
        Assert.Equal(battery - 1, manager.batteryLife, 2);

        manager.batteryLife = 50;
        manager.transform.position = new Vector3(2.5f, 0, -3);
        Face(Vector3.right);
        FieldOfView view = manager.GetComponent<FieldOfView>();
        // A battery of 50 gives a view radius of 2.75.
        Assert.Equal(2.75f, view.currentViewRadius, 2);
        Vector3[] vertices = view.viewMeshFilter.mesh.vertices;
        Assert.True(vertices.Length > 3);
        // Mesh vertices are local, so a largest x of 1 means the cone stops at world x 3.5, short
        // of its 2.75 radius.
        Assert.Equal(1f, vertices.Max(v => v.x), 2);

        manager.transform.position = new Vector3(8, 4, -3);
        Host.Run(0.5f);
        Assert.Equal(GameObject.Find("Zombie").transform, Assert.Single(view.visibleTargets));

        manager.healthPoint = 50;
        Host.Step();
        // Health 50 and battery 50 pick the second health sprite and the third battery sprite.
        Assert.Equal("health2", Find<Image>("HP Bar").overrideSprite.name);
        Assert.Equal("battery3", Find<Image>("Battery Bar").overrideSprite.name);
        // The low health border only appears once health drops to 30; two steps pass before it is
        // looked up.
        Assert.Null(GameObject.Find("Low Health"));
        manager.healthPoint = 30;
        Host.Step(0.02f, 2);
        Image border = Find<Image>("Low Health");
        float alpha = border.color.a;
        Host.Step(0.1f);
        // The border pulses, so its alpha changes between frames.
        Assert.NotEqual(alpha, border.color.a);
        Assert.True(border.GetComponent<AudioSource>().isPlaying);
        manager.healthPoint = -1;
        Host.Step();
        // Dying stops the border's warning sound.
        Assert.False(border.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void InteractReachesWhatTheCharacterFacesAndRoomLightsShowTheirOverlay()
    {
        AddTo("Floor_01", () =>
        {
            Transform room = Scenes.Make("Room 1").transform;
            // The Type1 marker sets where the room's overlay appears: (-6, 8), at z 0.
            Scenes.Make("Type1", room, -6, 8).AddComponent<RectTransform>();
            GameObject lightSwitch = Scenes.Make("Level1_RoomType1", room, 0, -1.2f, Scenes.RoomLightSwitch);
            Scenes.Add<BoxCollider2D>(lightSwitch, c => c.size = new Vector2(0.5f, 0.5f));
            lightSwitch.AddComponent<RoomLight>();
            Scenes.Add<BoxCollider2D>(Scenes.Make("Chair", room, 0, -0.6f), c => c.size = new Vector2(0.3f, 0.3f));
        });
        Play();
        Find<RoomLight>("Level1_RoomType1").SetTriggerOn(true);
        // After 5.1 s with the trigger on, the switch is ready to be used.
        Host.Run(5.1f);
        Find<GamePlayButtonControls>("Controls").Interaction();
        Host.Step();
        GameObject overlay = GameObject.Find("Level1_RoomType1(Clone)");
        Assert.Equal(new Vector3(-6, 8, 0), overlay.transform.position);
        // The switch took the interaction, not Desk 3.
        Assert.False(Find<Prop>("Desk 3").Interacted);
        Host.Run(3.1f);
        // Unity's bool conversion is false for a destroyed object, so the overlay was removed
        // within 3.1 s.
        Assert.False(overlay);
        Interact();
        // Interacting right after the overlay ends shows nothing; a second later it works again.
        Assert.Null(GameObject.Find("Level1_RoomType1(Clone)"));
        Host.Run(1);
        Interact();
        Assert.NotNull(GameObject.Find("Level1_RoomType1(Clone)"));

        // From here the desk is the nearest thing the character faces.
        CharacterManager.instance.transform.position = new Vector3(0, -1.5f, -3);
        Interact();
        Assert.True(Find<Prop>("Desk 3").Interacted);
    }

    [Fact]
    public void PropsGiveTheirItemsAndTheDripOneBloodBag()
    {
        // Drip sprites are indexed with 0 used and 1 full.
        AddTo("Floor_01", () => Scenes.Interactable<Drip>("Drip", 0, 1.2f, d => d.sprite = new[] { new Sprite { name = "used" }, new Sprite { name = "full" } }));
        Play();
        Prop desk = Find<Prop>("Desk 3");
        Assert.Equal("Battery", desk.itemsContained.Last().itemName);
        Assert.Equal(10, desk.spawnChance.Last());
        desk.AddKeyItem(Item<ItemBase>("Flare"));
        desk.variation = 2;
        // Damage variation 2 shows sprite 1.
        desk.ChangeDamageLevel();
        Assert.Same(desk.sprite[1], desk.GetComponent<SpriteRenderer>().sprite);

        CharacterManager.instance.transform.position = new Vector3(0, -1.5f, -3);
        Interact();
        Assert.Equal("Obtained a Flare.", Dialogue.GetCurrentText());
        Assert.Equal("Flare", CharacterManager.instance.inventory.items[0].itemName);
        // A searched desk only gives its items once.
        Interact();
        Assert.Equal("There's nothing here.", Dialogue.GetCurrentText());

        Drip drip = Find<Drip>("Drip");
        Assert.Equal("full", drip.GetComponent<SpriteRenderer>().sprite.name);
        CharacterManager.instance.transform.position = Vector3.zero;
        // The drip sits 1.2 units above, so facing up from the origin reaches it.
        Face(Vector3.up);
        Interact();
        Assert.Equal("Obtained a Bloodbag.", Dialogue.GetCurrentText());
        Assert.Equal("used", drip.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, CharacterManager.instance.inventory.items[1].stack);
        // The drip gives one bloodbag once.
        Interact();
        Assert.Equal("There's nothing here.", Dialogue.GetCurrentText());
    }

    [Fact]
    public void InventoryStacksShowsAndUsesItems()
    {
        Play();
        GameManager.instance.helpHour = 14;
        GameManager.instance.helpMin = 5;
        Inventory inventory = CharacterManager.instance.inventory;
        Battery battery = Item<Battery>("Battery");
        // Stacks are reset to 1 before each add, so the counts below start from one.
        battery.stack = 1;
        inventory.AddItem(battery);
        // Adding the same battery twice stacks it to 2 in one slot.
        inventory.AddItem(battery);
        Assert.True(Sound(4).isPlaying);
        foreach (string name in new[] { "Bloodbag", "Radio", "Flare", "Watch" })
        {
            Item<ItemBase>(name).stack = 1;
            inventory.AddItem(Item<ItemBase>(name));
        }
        // The inventory has six slots, filled in the order items are added.
        Assert.Equal(new[] { "Battery", "Bloodbag", "Radio", "Flare", "Watch", null }, inventory.items.Select(i => i ? i.itemName : null));
        Assert.Equal(2, battery.stack);
        inventory.AddItem(Item<ItemBase>("Radio"));
        // A second Radio does not raise the Radio's stack.
        Assert.Equal(1, inventory.items[2].stack);
        // Gaining the Watch shows the time display.
        Assert.NotNull(GameObject.Find("Time Display"));

        CharacterManager.instance.GetComponent<CharacterManager>().batteryLife = 20;
        CharacterManager.instance.healthPoint = 20;
        GameObject.Find("Canvas").transform.FindChild("Inventory").GetComponent<InventoryDisplay>().Activate();
        InventoryDisplay panel = Find<InventoryDisplay>("Inventory");
        Assert.Equal("x2", panel.slots[0].GetComponentInChildren<Text>().text);
        // An empty slot offers no Use button.
        panel.Select(panel.slots[5]);
        Assert.Null(GameObject.Find("Use"));
        panel.Select(panel.slots[0]);
        Assert.NotNull(GameObject.Find("Use"));
        Assert.Equal("Battery", panel.itemName.text);
        Assert.Same(battery.sprite, panel.itemDisplay.sprite);
        panel.Use();
        // A battery adds 50 and is capped at 100: 20, then 70, then 100.
        Assert.Equal(70f, CharacterManager.instance.batteryLife);
        Assert.Equal("x1", panel.slots[0].GetComponentInChildren<Text>().text);
        panel.Use();
        Assert.Equal(100f, CharacterManager.instance.batteryLife);
        // Using the last of a stack empties the slot and hides Use.
        Assert.Null(inventory.items[0]);
        Assert.True(panel.slots[0].IsEmpty());
        Assert.Null(GameObject.Find("Use"));
        inventory.AddItem(Item<ItemBase>("Bloodbag"));
        Assert.Equal(2, inventory.items[1].stack);

        panel.Select(panel.slots[1]);
        panel.Use();
        // A bloodbag adds 50 health: 20 becomes 70.
        Assert.Equal(70f, CharacterManager.instance.healthPoint);
        panel.Select(panel.slots[2]);
        panel.Use();
        // The Radio reports the help time set above, 14:05, on its second message.
        Assert.Contains("14:05", Dialogue.messages[1]);
        panel.Select(panel.slots[3]);
        panel.Use();
        Assert.Equal("A flare. They will see this from the sky.", Dialogue.GetCurrentText());
        panel.Select(panel.slots[4]);
        panel.Use();
        Assert.Equal("A working watch, now i can check the time.", Dialogue.GetCurrentText());
    }

    [Fact]
    public void DoorsOpenOrAskTheKeypadForItsCode()
    {
        Play();
        Door open = Find<Door>("Door 1");
        open.Interact();
        Assert.False(open.GetComponent<BoxCollider2D>().enabled);
        Assert.False(open.GetComponent<SpriteRenderer>().enabled);
        Assert.False(open.transform.FindChild("Light Hitbox").GetComponent<BoxCollider2D>().enabled);
        Assert.True(open.Interacted);

        Door locked = Find<Door>("Door 2");
        locked.LockDoor();
        CharacterManager.instance.transform.position = new Vector3(2, 0.5f, -3);
        Face(Vector3.up);
        Find<GamePlayButtonControls>("Controls").Interaction();
        Host.Step();
        CodeLock keypad = Find<CodeLock>("Codelock");
        Assert.Same(locked, keypad.door);
        // The code has four distinct digits.
        Assert.Equal(4, keypad.code.Distinct().Count());
        Assert.All(keypad.code, c => Assert.Contains(c, "0123456789"));

        // Because the digits are distinct, rotating them by one always gives a wrong code.
        string wrong = keypad.code.Substring(1) + keypad.code[0];
        foreach (char digit in wrong)
        {
            keypad.Input(digit - '0');
        }
        Assert.True(keypad.key[3].enabled);
        // Once four digits are in, a fifth input is ignored.
        keypad.Input(wrong[0] - '0');
        Assert.Equal(wrong, keypad.inputCode);
        Assert.True(keypad.GetComponent<AudioSource>().isPlaying);
        Host.Run(3);
        Assert.False(keypad.gameObject.activeSelf);
        // A wrong code plays a sound, the keypad closes within 3 s and the door stays locked.
        Assert.True(locked.locked && locked.GetComponent<BoxCollider2D>().enabled);

        locked.Interact();
        // Reopening the keypad clears the input and disables the keys.
        Assert.Equal(string.Empty, keypad.inputCode);
        Assert.False(keypad.key[0].enabled);
        foreach (char digit in keypad.code)
        {
            keypad.Input(digit - '0');
        }
        Assert.False(keypad.gameObject.activeSelf);
        Assert.False(locked.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void LiftNeedsTheKeycardAndTakesTheCharacterToItsFloor()
    {
        AddTo("Floor_01", () => Scenes.Interactable<LiftTrigger>("Lift Door", 0, 1.2f, l => l.key = Item<ItemBase>("Elevator Keycard")));
        Play();
        Face(Vector3.up);
        Interact();
        // Without the keycard, the lift only shows this line.
        Assert.Equal("Hmm, the buttons are lighted up but the lift is not responding.", Dialogue.GetCurrentText());
        Dialogue.Next();

        CharacterManager.instance.inventory.AddItem(Item<ItemBase>("Elevator Keycard"));
        Interact();
        LiftButton lift = Find<LiftButton>("Lift");
        lift.ChangeScene("Floor_03");
        Host.Run(1.8f);
        Assert.Equal("Floor_03", Host.Scene);
        Assert.Equal(new Vector3(-8, 8, -3), CharacterManager.instance.transform.position);
        Assert.Equal(-Vector3.up, CharacterManager.instance.direction);
        Assert.False(lift.gameObject.activeSelf);
        // Arriving on Floor_03 sets the level to 3 and puts the character at the floor's spawn,
        // facing down.
        Assert.Equal(3, CharacterManager.instance.currentLevel);
    }

    [Fact]
    public void StairsTakeTheCharacterToTheNextFloorAndKeepTheUsedFlags()
    {
        AddTo("Floor_01", () => Scenes.Add<TriggerScene>(Scenes.Make("Stairs", null, 0, -1.5f), t =>
        {
            Scenes.Add<BoxCollider2D>(t.gameObject, c => { c.size = new Vector2(1, 0.5f); c.isTrigger = true; });
            t.sceneName = "Floor_02";
            t.characterPos = new Vector3(5, 5, -3);
            t.direction = Vector3.up;
            t.objectsNotToDestroy = Scenes.KeptObjects;
        }));
        Play();
        Find<Door>("Door 1").Interact();
        // The character walks onto the stairs, off and back on; the floor only changes 1.3 s
        // later.
        Walk(new Vector2(0, -50), 0.4f);
        Walk(new Vector2(0, 50), 0.3f);
        Walk(new Vector2(0, -50), 0.3f);
        Assert.Equal("Floor_01", Host.Scene);
        Host.Run(1.3f);
        Assert.Equal("Floor_02", Host.Scene);
        Assert.Equal(new Vector3(5, 5, -3), CharacterManager.instance.transform.position);
        Assert.Equal(Vector3.up, CharacterManager.instance.direction);
        // Door 1 was the only object used, so exactly one flag is set for floor 1.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 0 }, GameManager.instance.levelInfo[0]);
    }

    [Fact]
    public void LevelsPlaceTheKeyItemsOnceAndRestoreWhatWasUsed()
    {
        AddTo("Floor_01", () => Scenes.Interactable<Drip>("Drip", 0, 1.2f, d => d.sprite = new[] { new Sprite { name = "used" }, new Sprite { name = "full" } }));
        Play(1, 1, 1, 1, 1);
        GameManager manager = GameManager.instance;
        LevelManager level = LevelManager.instance;
        // Level objects are listed by ID from 0 to 7.
        Assert.Equal(Enumerable.Range(0, 8), level.objects.Select(o => o.ID));
        // Each of the four desks holds exactly one key item.
        string[] contents = Enumerable.Range(1, 4).Select(i => Find<Prop>("Desk " + i).itemsContained.Single().itemName).ToArray();
        Assert.Equal(new[] { "Elevator Keycard", "Flare", "Radio", "Watch" }, contents.OrderBy(c => c));
        Assert.All(manager.keyItems, k => Assert.Equal(k.name, ((Prop)level.objects[k.ID]).itemsContained[0].itemName));
        int desk = Array.IndexOf(contents, manager.locked.targetName);
        // The locked door has the same number as the desk holding the locked door's target item.
        Door locked = Find<Door>("Door " + (desk + 1));
        Assert.True(locked.locked);
        Assert.Equal(locked.ID, manager.locked.ID);

        Find<Prop>("Desk 4").Interact();
        // For desk 0 or 1, this is the other of Doors 1 and 2, not the locked one.
        Find<Door>("Door " + (2 - desk)).Interact();
        Face(Vector3.up);
        Interact();
        // The level is saved before leaving, so reloading Floor_01 restores what was used.
        level.SaveLevel();
        SceneManager.LoadScene("Floor_02");
        SceneManager.LoadScene("Floor_01");
        Host.Step();

        Assert.True(Find<Prop>("Desk 4").Interacted);
        // A used door is gone after the reload, not merely left open.
        Assert.Null(GameObject.Find("Door " + (2 - desk)));
        Assert.Equal("used", Find<Drip>("Drip").GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Find<Door>("Door " + (desk + 1)).locked);
        // Reloading keeps the key items where they were first placed.
        Assert.Equal(contents[0], Find<Prop>("Desk 1").itemsContained.Single().itemName);
    }
}
