// Stands in for the Unity player's scenes: builds from code the objects that the game's scenes would hold.
// Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using MLAPI;
using MLAPI.Transports.UNET;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each method builds one scene and is run by SceneManager while that scene is being built, so
/// every GameObject it makes belongs to that scene.
/// </summary>
public static class Scenes
{
    // The first scene: the player prefab, networking, sound, camera and the main controller.
    public static void First()
    {
        GameObject prefab = Make("Player");
        // Inactive, the prefab's own scripts never start or update and it gets no line on the
        // screen; NetworkingManager keeps it as PlayerPrefab.
        prefab.SetActive(false);
        PlayerMovement player = prefab.AddComponent<PlayerMovement>();
        player.rb = prefab.AddComponent<Rigidbody2D>();
        player.skinAnim = prefab.AddComponent<Animator>();
        // A 1 by 1 box that is not a trigger; together with the Rigidbody2D it makes the player
        // the body that the trigger boxes in the levels detect.
        prefab.AddComponent<Collider2D>();
        prefab.AddComponent<AudioSource>();
        prefab.AddComponent<NetworkedObject>();

        GameObject network = Make("NetworkingManager");
        network.AddComponent<UnetTransport>();
        network.AddComponent<NetworkingManager>().PlayerPrefab = prefab;

        GameObject sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        soundController music = sound.AddComponent<soundController>();
        music.mainMusic = Clip("mainMusic");
        music.movingPlayer1 = Clip("movingPlayer1");
        music.movingPlayer2 = Clip("movingPlayer2");
        music.windowSound = Clip("windowSound");
        music.buttonOnSound = Clip("buttonOnSound");
        music.buttonOffSound = Clip("buttonOffSound");
        music.victory = Clip("victory");
        music.fadeTimeMain = 1;
        music.mainVolume = 0.5f;
        music.windowVolume = 0.5f;
        music.fadeTimePlayer = 0.5f;
        music.playerVolume = 0.5f;
        music.effectVolume = 1;

        Make("Main Camera", null, 0, 0, -10).AddComponent<CameraController>();
        Make("MainController").AddComponent<MainController>();
    }

    public static void MainMenu()
    {
        MainMenuController menu = Make("MainMenu").AddComponent<MainMenuController>();
        menu.yourIpText = Make("Your IP", menu.transform).AddComponent<Text>();
        menu.ipInput = Make("IP", menu.transform).AddComponent<InputField>();
    }

    public static void Hud()
    {
        HudController hud = Make("Hud").AddComponent<HudController>();
        hud.messageText = Make("Message", hud.transform).AddComponent<Text>();
        hud.background = Make("Background", hud.transform).AddComponent<Image>();
        // The background starts opaque black, so the screen first shows its alpha as 1.00.
        hud.background.color = new Color(0, 0, 0, 1);
        GameObject victory = Make("Victory background", hud.transform);
        victory.AddComponent<Image>();
        hud.victoryBackgroundController = victory.AddComponent<VictoryBackgroundController>();
        GameObject instructions = Make("Instructions");
        // Instructions start as fully transparent white and are not a child of the Hud object.
        instructions.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        instructions.AddComponent<InstructionController>();
    }

    // Level2 with s = 1, Level1 with s = -1: room 1 around the origin, room 2 ten units along y times s,
    // the door and the window in the wall between them, the switch in room 1.
    public static void Level(float s, GroundSwitchButton.SkinType skin)
    {
        LevelController level = Make("LevelController").AddComponent<LevelController>();
        // Spawn 1 (index 0) is at the origin in room 1 and Spawn 2 (index 1) at (0, 10 * s) in
        // room 2; Boot places the peer on these by role.
        level.spawns = new[] { Make("Spawn 1", level.transform).transform, Make("Spawn 2", level.transform, 0, 10 * s).transform };

        GameObject logic = Make("Logic");
        // For s = 1 the door is at (2, 5), halfway between the rooms at y 0 and 10; for s = -1 it
        // is at (-2, -5).
        GameObject doorObject = Make("Door", logic.transform, 2 * s, 5 * s);
        doorObject.AddComponent<NetworkedObject>();
        Door door = doorObject.AddComponent<Door>();
        // Children get their parent's coordinates, since Make sets each position as given and does
        // not add the parent's.
        door.mClosedSprite = Make("Closed", door.transform, 2 * s, 5 * s).AddComponent<SpriteRenderer>();
        door.mOpenSprite = Make("Open", door.transform, 2 * s, 5 * s).AddComponent<SpriteRenderer>();

        GameObject switchObject = Make("Switch", logic.transform, 3 * s, -2 * s);
        switchObject.AddComponent<AudioSource>();
        switchObject.AddComponent<NetworkedObject>();
        GroundSwitchButton button = switchObject.AddComponent<GroundSwitchButton>();
        button.mSwitchOnSprite = Make("On", button.transform, 3 * s, -2 * s).AddComponent<SpriteRenderer>();
        button.mSwitchOffSprite = Make("Off", button.transform, 3 * s, -2 * s).AddComponent<SpriteRenderer>();
        // Five sprites per state, named from SkinType values 0 to 4, so the screen shows which
        // skin's sprite the switch displays.
        button.onSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = (GroundSwitchButton.SkinType)i + " on" }).ToArray();
        button.offSprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = (GroundSwitchButton.SkinType)i + " off" }).ToArray();
        button.mDoors = new List<Door> { door };
        button.skinType = skin;
        // Boxes overlap when both centre distances are under half their summed sizes: the 1 by 1
        // player is in this 0.5 box within 0.75 of the switch centre in x and y.
        Trigger<SwitchEnterTrigger>("Enter trigger", button.transform, 3 * s, -2 * s, 0.5f, 0.5f).mSwitch = button;
        // The player stays in this 1.5 box within 1.25, so a player 1 unit from the switch is
        // inside the exit box but not the enter box.
        Trigger<SwitchExitTrigger>("Exit trigger", button.transform, 3 * s, -2 * s, 1.5f, 1.5f).mSwitch = button;

        GameObject windowObject = Make("Window", null, -2 * s, 5 * s);
        windowObject.AddComponent<AudioSource>();
        Window window = windowObject.AddComponent<Window>();
        window.mRoom1BlackFog = Room("Room 1", 0);
        window.mRoom2BlackFog = Room("Room 2", 10 * s);
        GameObject coneObject = Make("Vision cone", window.transform);
        coneObject.AddComponent<MeshFilter>();
        window.mVisionCone = coneObject.AddComponent<VIsionCone>();
        window.mVisionCone.window = window.transform;
        // A 2 by 1 box at (-2, 3.5) for s = 1, on room 1's side of the window; the player touches
        // it within 1.5 in x and 1 in y.
        Trigger<WindowPlayerDetector>("Window detector", window.transform, -2 * s, 3.5f * s, 2, 1).mWindow = window;

        Make("Snap to active player").AddComponent<SnapToActivePlayer>();
        Make("Offline test player").AddComponent<LogicDestructor>();
    }

    // An eight units square room at (0, y), black until a player walks in.
    static RoomBlackFog Room(string name, float y)
    {
        GameObject room = Make(name, null, 0, y);
        room.AddComponent<MeshRenderer>().material.color = new Color(0, 0, 0, 1);
        RoomBlackFog fog = room.AddComponent<RoomBlackFog>();
        fog.mUncancellableBlackFog = Make("Uncancellable fog", room.transform, 0, y).AddComponent<SpriteRenderer>();
        Trigger<RoomBlackFogFadingTrigger>("Fading trigger", room.transform, 0, y, 8, 8).mRoomBlackFog = fog;
        return fog;
    }

    /// <summary>
    /// The new object joins the scene being built; parent only links it into the hierarchy.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// T is added after the trigger collider, so its Awake already finds the collider on the
    /// object.
    /// </summary>
    static T Trigger<T>(string name, Transform parent, float x, float y, float width, float height) where T : Component, new()
    {
        GameObject g = Make(name, parent, x, y);
        Collider2D c = g.AddComponent<Collider2D>();
        c.isTrigger = true;
        c.size = new Vector2(width, height);
        return g.AddComponent<T>();
    }

    static AudioClip Clip(string name) => new AudioClip { name = name, samples = 44100 };
}
