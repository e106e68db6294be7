// The game's scenes and assets, built in code for the Unity stand-in: the host's data, not game code.
// Each builder makes only what the scene's scripts look up or use. The example and the tests share it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register fills three Host tables: layer names, assets and scene builders. Loading a scene by
/// name runs its builder, which makes that scene's objects. NewGame and LoadGame share Kept, which
/// makes the objects meant to outlast the scene, and every floor is built by Floor with only its
/// level number differing.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each number serves both as a GameObject.layer and, shifted, as a mask: Obstacle 9 gives 1
    /// &lt;&lt; 9 = 512, the value handed to the enemies, FieldOfView and Grid.
    /// </summary>
    public const int InteractableLayer = 8, Obstacle = 9, RoomLightSwitch = 10, EnemyLayer = 11, PlayerLayer = 12;
    /// <summary>
    /// These must match the names Kept gives its root objects (Canvas, Character, GameManager,
    /// EventSystem, Main Camera), since NewGame and LoadGame get this array as objectsNotToDestroy.
    /// </summary>
    public static readonly string[] KeptObjects = { "Canvas", "Character", "GameManager", "EventSystem", "Main Camera" };
    /// <summary>
    /// Order matters: Kept gives slot i the item ItemNames[i], so slot 0 shows Battery. Each name
    /// is also an item prefab under Prefabs/Item/, and the six names match the inventory's maxSize
    /// of 6.
    /// </summary>
    public static readonly string[] ItemNames = { "Battery", "Bloodbag", "Radio", "Flare", "Watch", "Elevator Keycard" };

    /// <summary>Registers the layer names, the assets and the scene builders.</summary>
    public static void Register()
    {
        // Slots 0, 2 and 5 carry Unity's built-in layer names; slots 8 to 12 are the project's,
        // numbered by the constants above.
        Host.Layers[0] = "Default";
        Host.Layers[2] = "Ignore Raycast";
        Host.Layers[5] = "UI";
        Host.Layers[InteractableLayer] = "Interactable";
        Host.Layers[Obstacle] = "Obstacle";
        Host.Layers[RoomLightSwitch] = "RoomLightSwitch";
        Host.Layers[EnemyLayer] = "Enemy";
        Host.Layers[PlayerLayer] = "Player";
        RegisterAssets();
        Host.Scenes["MainMenu"] = MainMenu;
        // The starter script is added to its own root object first, and Kept then fills that
        // script's fields along with the kept objects.
        Host.Scenes["NewGame"] = () => Kept(Make("NewGame").AddComponent<NewGame>());
        Host.Scenes["LoadGame"] = () => Kept(Make("LoadGame").AddComponent<LoadGame>());
        for (int level = 1; level <= 5; level++)
        {
            // The copy is needed because a for loop shares one variable across iterations; a
            // lambda capturing level directly would see 6 once the loop ends. The scenes are
            // Floor_01 to Floor_05.
            int floor = level;
            Host.Scenes["Floor_0" + level] = () => Floor(floor);
        }
        Host.Scenes["Credits"] = Credits;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are measured from the parent; with no
    /// parent they are world coordinates at z 0.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        go.layer = layer;
        return go;
    }

    /// <summary>
    /// set runs once, straight after AddComponent, and the component is returned so a caller can
    /// keep it or chain on its transform.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> set) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        set(component);
        return component;
    }

    /// <summary>
    /// The box is centred on the object, in world units, and is solid unless trigger is true.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        return Add<BoxCollider2D>(go, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; });
    }

    static void RegisterAssets()
    {
        // Four health sprites and five battery sprites, each named after the last part of its
        // path.
        for (int i = 1; i <= 4; i++)
        {
            Host.Asset("GameAssets/GUI/HP/health" + i, new Sprite { name = "health" + i });
        }
        for (int i = 1; i <= 5; i++)
        {
            Host.Asset("GameAssets/GUI/Battery/battery" + i, new Sprite { name = "battery" + i });
        }
        // The only thing this prefab carries is one looping AudioSource.
        Host.Prefab("Prefabs/Sound/BGM").AddComponent<AudioSource>().loop = true;
        Item<Battery>("Battery", 5).replenishAmount = 50;
        Item<Bloodbag>("Bloodbag", 5).healAmount = 50;
        Item<Radio>("Radio", 1);
        Item<DialogueItem>("Flare", 1).texts = new[] { "A flare. They will see this from the sky." };
        Item<Watch>("Watch", 1);
        Item<DialogueItem>("Elevator Keycard", 1).texts = new[] { "A keycard for the lift." };
        // A 6 by 6 trigger tagged RoomLight, so overlapping it raises trigger contacts, not solid
        // ones.
        GameObject overlay = Host.Prefab("Prefabs/RoomLight/Level1/Level1_RoomType1");
        overlay.tag = "RoomLight";
        Box(overlay, 6, 6, true);
        // The boss shares every Enemy setting with the zombies; only its behaviour differs: it
        // idles for 1 to 2 seconds, charges for 1 second and ramps at speed 4.
        GameObject boss = Host.Prefab("Prefabs/Enemy/Boss Zombie");
        Enemy(boss);
        BossBehaviour behaviour = boss.AddComponent<BossBehaviour>();
        behaviour.idle = Add<IdleState>(boss, s => { s.idleMinDuration = 1; s.idleMaxDuration = 2; });
        behaviour.ramp = Add<RampState>(boss, s => { s.chargeDuration = 1; s.rampSpeed = 4; });
        behaviour.cower = boss.AddComponent<CowerState>();
    }

    /// <summary>
    /// The prefab's name is the last part of its path, which here is the item name itself, as no
    /// item name has a slash. The typed item is returned so the caller can set its own fields.
    /// </summary>
    static T Item<T>(string name, int maxStack) where T : ItemBase, new()
    {
        return Add<T>(Host.Prefab("Prefabs/Item/" + name), item =>
        {
            item.itemName = name;
            item.maxStack = maxStack;
            item.sprite = new Sprite { name = name };
        });
    }

    /// <summary>The parts that every zombie shares; its behaviour and states are added by the caller.</summary>
    public static Enemy Enemy(GameObject go)
    {
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.8f, 0.8f);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        return Add<Enemy>(go, e =>
        {
            e.maxSpeed = 2;
            e.cowerSpeed = 1;
            e.cowerDuration = 1;
            e.steeringForce = 1;
            e.avoidanceDistance = 0.5f;
            e.avoidanceForce = 1;
            e.avoidanceAngle = 60;
            e.attackDamage = 10;
            e.attackRange = 2;
            e.attackSpeed = 1;
            e.viewAngle = 90;
            e.viewRadius = 5;
            // A mask holding only the Obstacle layer: 1 << 9 = 512. The walls in Floor are on that
            // layer.
            e.obstacleLayer = 1 << Obstacle;
        });
    }

    /// <summary>A zombie with NZBehaviour and its five states, at the character's depth.</summary>
    public static NZBehaviour Zombie(float x, float y)
    {
        GameObject go = Make("Zombie", null, x, y);
        // Make put the zombie at z 0; setting position here moves it to z -3, the character's z
        // from Kept.
        go.transform.position = new Vector3(x, y, -3);
        Enemy(go);
        NZBehaviour behaviour = go.AddComponent<NZBehaviour>();
        behaviour.idle = Add<NZIdle>(go, s => { s.idleMinDuration = 1; s.idleMaxDuration = 3; });
        behaviour.chase = go.AddComponent<ChaseState>();
        behaviour.cower = go.AddComponent<CowerState>();
        behaviour.attack = go.AddComponent<AttackState>();
        behaviour.hide = Add<HideState>(go, s => s.hideDuration = 2);
        return behaviour;
    }

    static Fader Fader(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        Image image = go.AddComponent<Image>();
        // The fade image sits on the same object as the Fader, and a fade takes 1 second.
        return Add<Fader>(go, f => { f.fadeImage = image; f.fadeTime = 1; });
    }

    static GameObject Canvas()
    {
        // Each scene builds its own canvas. Only the one made in Kept is named among KeptObjects,
        // and it is the one Program searches for the Dialogue child.
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        return canvas;
    }

    static void MainMenu()
    {
        Transform canvas = Canvas().transform;
        Fader("Fade", canvas);
        GameObject btnContinue = Make("Continue", canvas);
        btnContinue.AddComponent<RectTransform>().position = new Vector3(0, -100, 0);
        GameObject btnCredits = Make("Credits", canvas);
        btnCredits.AddComponent<RectTransform>().position = new Vector3(0, -200, 0);
        // Program finds the Menu object by name to call GoToGamePlay.
        Add<SceneButtonControl>(Make("Menu"), m => { m.btn_continue = btnContinue; m.btn_credits = btnCredits; });
    }

    static void Credits()
    {
        GameObject canvas = Canvas();
        Fader fade = Fader("Fade", canvas.transform);
        GameObject credits = Make("Credits", canvas.transform);
        RectTransform rect = credits.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(1920, 3000);
        // The credits are 3000 tall and start 3000 below the anchor, so ScrollingTopDown has that
        // height to move through in 10 seconds before it uses the fade.
        rect.anchoredPosition = new Vector2(0, -3000);
        Add<ScrollingTopDown>(credits, s => { s.durationInSecond = 10; s.fade = fade; });
    }

    /// <summary>The objects that NewGame and LoadGame keep for the whole game, and their scene's script.</summary>
    static void Kept(MonoBehaviour starter)
    {
        GameObject canvas = Canvas();
        Transform ui = canvas.transform;

        // The character's z of -3 is shared by the zombies, the lift target and the Floor props'
        // collisions in the same plane; the camera sits at z -10.
        GameObject character = Make("Character", null, 0, 0, PlayerLayer);
        character.tag = "Player";
        character.transform.position = new Vector3(0, 0, -3);
        // The list is filled with six nulls so indices 0 to 5 exist from the start, matching
        // maxSize 6.
        Inventory inventory = Add<Inventory>(character, i => { i.maxSize = 6; i.items = new List<ItemBase>(new ItemBase[6]); });
        for (int i = 0; i < 5; i++)
        {
            character.AddComponent<AudioSource>();
        }
        character.AddComponent<Animator>();
        character.AddComponent<Rigidbody2D>();
        Box(character, 0.5f, 0.5f);
        GameObject flashlight = Make("Flashlight", character.transform);
        // The view mesh sits two levels down, under Flashlight, yet FieldOfView is on the
        // character itself. Its targets are the Enemy layer, 1 << 11 = 2048, and its blockers are
        // Obstacle, 512.
        MeshFilter view = Make("View", flashlight.transform).AddComponent<MeshFilter>();
        Add<FieldOfView>(character, f =>
        {
            f.maxViewRadius = 4;
            f.minViewRadius = 1.5f;
            f.viewAngle = 60;
            f.targetMask = 1 << EnemyLayer;
            f.obstacleMask = 1 << Obstacle;
            f.meshResolution = 0.2f;
            f.viewMeshFilter = view;
            f.raycastEdgeResolveInterations = 4;
            f.raycastEdgeDistanceThreshold = 0.5f;
        });

        // One fader under the kept canvas serves two users: GameManager gets it as fade, and
        // LiftButton below gets it too.
        Fader screenFade = Fader("Screen Fade", ui);
        GameObject manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        Add<GameManager>(manager, m => { m.clockSpeed = 1; m.heli = new AudioClip { name = "heli" }; m.fade = screenFade.gameObject; });
        Make("EventSystem");
        Add<CameraMovement>(Make("Main Camera", null, 0, 0), c => c.player = character).transform.position = new Vector3(0, 0, -10);

        GameObject joyBG = Make("Joystick BG", ui);
        RectTransform bgRect = joyBG.AddComponent<RectTransform>();
        // Program's drag touches at (150, 100), which is (0, -50) from this position, so the
        // joystick pulls straight down.
        bgRect.position = new Vector3(150, 150, 0);
        bgRect.sizeDelta = new Vector2(200, 200);
        Make("Joystick FG", joyBG.transform).AddComponent<RectTransform>();
        JoyControl joy = Add<JoyControl>(Make("Joystick", ui), j =>
        {
            j.character = character;
            j.joystick_BG = joyBG;
            j.joystick_FG = joyBG.transform.FindChild("Joystick FG").gameObject;
        });
        // Both DisableUI scripts, on Dialogue and on Save, get this same array, so each of them
        // hides the same three buttons.
        Button[] buttons = new Button[3];
        string[] buttonNames = { "Light Button", "Interact Button", "Inventory Button" };
        for (int i = 0; i < 3; i++)
        {
            buttons[i] = Make(buttonNames[i], ui).AddComponent<Button>();
        }
        Add<GamePlayButtonControls>(Make("Controls", ui), c =>
        {
            c.flashlight = flashlight;
            c.character = character;
            c.raycast_Distance = 1.5f;
            c.interactableMask = 1 << InteractableLayer;
            c.batteryDrainRate = 1;
        });

        // Program reaches this object as Canvas, then the child Dialogue. The name and the parent
        // must stay as they are.
        GameObject dialogueObject = Make("Dialogue", ui);
        Add<DisableUI>(dialogueObject, d => { d.uiToDisable = buttons; d.joyControl = joy; });
        Text text = Make("Text", dialogueObject.transform).AddComponent<Text>();
        Dialogue dialogue = Add<Dialogue>(dialogueObject, d => d.text = text);

        GameObject save = Make("Save", ui);
        save.AddComponent<Save>();
        Add<DisableUI>(save, d => { d.uiToDisable = buttons; d.joyControl = joy; });
        // Components are added before the object is deactivated, so they exist but stay idle until
        // something activates the panel.
        save.SetActive(false);

        GameObject codelock = Make("Codelock", ui);
        codelock.AddComponent<AudioSource>();
        Image[] keys = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            keys[i] = Make("Key " + i, codelock.transform).AddComponent<Image>();
        }
        // Four key images for a four-digit code drawn from the ten digits.
        Add<CodeLock>(codelock, c => { c.availebleNumbers = "0123456789"; c.codeLength = 4; c.key = keys; });
        codelock.SetActive(false);

        GameObject lift = Make("Lift", ui);
        lift.AddComponent<Lift>();
        Add<LiftButton>(lift, l =>
        {
            // GameObject.Find works here only because EventSystem and Main Camera were made
            // earlier in this method; moving those lines below this would leave nulls.
            l.objectsNotToDestroy = new[] { canvas, character, manager, GameObject.Find("EventSystem"), GameObject.Find("Main Camera") };
            l.fade = screenFade;
            // Lift target: (-8, 8) at the character's z, with the character facing down.
            l.position = new Vector3(-8, 8, -3);
            l.direction = -Vector3.up;
        });

        GameObject timeDisplay = Make("Time Display", Make("Portrait", ui).transform);
        timeDisplay.AddComponent<Text>();
        timeDisplay.AddComponent<TimeDisplay>();
        timeDisplay.SetActive(false);

        GameObject hud = Make("HUD", ui);
        GameObject lowHealth = Make("Low Health", hud.transform);
        lowHealth.AddComponent<Image>();
        lowHealth.AddComponent<AudioSource>();
        Add<LowHealthSpecialEffect>(lowHealth, l => { l.lowHealthFade = true; l.fadingSpeed = 1; });
        Add<BarManager>(hud, b =>
        {
            b.healthBar = Make("HP Bar", hud.transform);
            b.healthBar.AddComponent<Image>();
            b.batteryBar = Make("Battery Bar", hud.transform);
            b.batteryBar.AddComponent<Image>();
        });
        Add<SpecialEffectManager>(hud, s => s.lowHealthSpecialEffect = lowHealth);

        GameObject panel = Make("Inventory", ui);
        panel.AddComponent<AudioSource>();
        // The lambda reads i when it runs, which is fine because Add calls set at once, before the
        // loop moves on.
        Slot[] slots = new Slot[ItemNames.Length];
        for (int i = 0; i < slots.Length; i++)
        {
            GameObject slot = Make("Slot " + i, panel.transform);
            slot.AddComponent<Image>();
            slot.AddComponent<AudioSource>();
            Make("Count", slot.transform).AddComponent<Text>();
            GameObject picture = Make("Item", slot.transform);
            picture.AddComponent<Image>();
            slots[i] = Add<Slot>(slot, s => { s.itemName = ItemNames[i]; s.itemDisplay = picture.transform; });
        }
        Add<InventoryDisplay>(panel, d =>
        {
            d.itemName = Make("Item Name", panel.transform).AddComponent<Text>();
            d.itemDisplay = Make("Item Picture", panel.transform).AddComponent<Image>();
            d.useButton = Make("Use", panel.transform).transform;
            d.inventory = inventory;
            d.slots = slots;
        });
        panel.SetActive(false);

        GameObject gameOver = Make("Game Over", ui);
        gameOver.SetActive(false);
        // CharacterManager is added last, after every other part of the character and UI exists.
        Add<CharacterManager>(character, c => { c.movementSpeed = 3; c.gameOver = gameOver; });

        // Any starter that is not NewGame is cast to LoadGame, so Kept accepts only these two
        // scripts. The two message lines are the intro that Program steps through with Next.
        if (starter is NewGame newGame)
        {
            GameObject help = Make("Help");
            help.AddComponent<Button>().enabled = false;
            help.SetActive(false);
            newGame.objectsNotToDestroy = KeptObjects;
            newGame.dialogue = dialogue;
            newGame.help = help;
            newGame.message = new[] { "Where am I?", "I have to find a way out of this hospital." };
            newGame.delayHelp = 1;
        }
        else
        {
            ((LoadGame)starter).objectsNotToDestroy = KeptObjects;
        }
    }

    public static Prop Prop(string name, float x, float y)
    {
        // Two sprites per prop, with none chosen here.
        return Interactable<Prop>(name, x, y, p => p.sprite = new[] { new Sprite(), new Sprite() });
    }

    /// <summary>An object on the interactable layer that the interact button reaches through its InteractScript.</summary>
    public static T Interactable<T>(string name, float x, float y, Action<T> set) where T : InteractableObject, new()
    {
        // On the Interactable layer, mask 1 << 8 = 256, which matches the interactableMask given
        // to Controls and LevelManager, with a solid 1 by 1 box.
        GameObject go = Make(name, null, x, y, InteractableLayer);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        Box(go, 1, 1);
        T target = Add(go, set);
        // InteractScript is the component on the hit object; its target is the typed script that
        // acts.
        go.AddComponent<InteractScript>().target = target;
        return target;
    }

    static void Floor(int level)
    {
        Add<RoomLightManager>(Make("RoomLightManager"), r => { r.lightDuration = 3; r.coolDownDuration = 2; });
        GameObject pathing = Make("A*");
        // Cells are marked unwalkable by the same Obstacle mask, 512, that the walls below use,
        // over a 20 by 20 area.
        Add<Grid>(pathing, g => { g.unwalkableMask = 1 << Obstacle; g.gridWorldSize = new Vector2(20, 20); g.nodeRadius = 0.5f; });
        pathing.AddComponent<PathFinding>();
        pathing.AddComponent<PathRequestManager>();
        // The boxes are centred: the first wall covers x 3.5 to 4.5 and y -4 to 4; the second
        // covers x -8 to 0 and y 5.5 to 6.5.
        Box(Make("Wall", null, 4, 0, Obstacle), 1, 8);
        Box(Make("Wall", null, -4, 6, Obstacle), 8, 1);

        InteractableObject[] desks = new InteractableObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The desks stand at x -6, -3, 0 and 3, all at y -3. Desk 3 (i = 2) is at (0, -3),
            // straight below the character's start at the origin, which is where Program's
            // downward drag heads.
            desks[i] = Prop("Desk " + (i + 1), -6 + 3 * i, -3);
        }
        InteractableObject[] doors = new InteractableObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The doors stand at x -7 and 2, at y 2, each with a child 1 by 1 Light Hitbox box.
            Door door = Interactable<Door>("Door " + (i + 1), -7 + 9 * i, 2, d => d.lockedDoorSprite = new Sprite());
            Box(Make("Light Hitbox", door.transform), 1, 1);
            doors[i] = door;
        }
        Interactable<SavePoint>("Save Point", 6, -3, s => { });
        Zombie(8, 6);
        // LevelManager is made last so the desks and doors it is handed already exist.
        Add<LevelManager>(Make("LevelManager"), l =>
        {
            l.level = level;
            l.interactableLayer = 1 << InteractableLayer;
            l.keySpawns = desks;
            l.lockedDoors = doors;
        });
    }
}
