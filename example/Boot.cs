// Stands in for the Unity player: starts the game's first scene, runs the frames,
// feeds the clicks and keys that a user types, one command a line, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MLAPI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// All commands act on the one world that PlayerLoop and SceneManager keep in static fields, so
/// Start has to run before Do, and calling Start again throws that world away along with the peer.
/// </summary>
public static class Boot
{
    /// <summary>
    /// Printed when a line's first word matches no case, a blank line or a malformed peer command
    /// included; no frame runs then.
    /// </summary>
    const string Help = "commands: host | join [address] | quit | leave | left, right, up, down [frames] | fire3 | jump | wait [frames] | peer join | peer X Y";

    // The other machine's player object, on this host, and the role it has taken.
    static PlayerMovement peer;
    /// <summary>
    /// -1 means no role; Frames compares it with peer.role.Value after every frame and acts only
    /// when the two differ.
    /// </summary>
    static int peerRole;

    public static void Main()
    {
        Start();
        string line;
        // Reading stops at end of input or once Application.Quit has been called, which in this
        // world only sets the flag tested here.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Do(line);
    }

    // Empties the stand-in world, registers the scenes and loads the first one, whose MainController loads the main menu.
    public static void Start()
    {
        // Reset also forgets the registered scene builders, which is why every scene is registered
        // again right after it.
        PlayerLoop.Reset();
        peer = null;
        SceneManager.Register("Main", Scenes.First);
        SceneManager.Register("MainMenu", Scenes.MainMenu);
        SceneManager.Register("Hud", Scenes.Hud);
        SceneManager.Register("Level2", () => Scenes.Level(1, GroundSwitchButton.SkinType.Blue));
        SceneManager.Register("Level1", () => Scenes.Level(-1, GroundSwitchButton.SkinType.Green));
        SceneManager.LoadScene("Main", LoadSceneMode.Additive);
        // Two frames give the first scene's scripts their Start and give what they load a frame to
        // appear before the first screen is printed.
        Frames(2);
        Console.WriteLine(Screen());
    }

    // One command: what the user clicks or types, then its frames; prints the screen after.
    public static void Do(string line)
    {
        // With RemoveEmptyEntries a blank line gives no words, so FirstOrDefault yields null and
        // the default case prints the help.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is the frame count, 1 when missing or not an integer: 'left 10' holds
        // left for 10 frames, while 'peer join' keeps 1.
        int frames = words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
        MainMenuController menu = Object.FindObjectOfType<MainMenuController>();
        switch (words.FirstOrDefault())
        {
            case "host":
                menu?.OnHost();
                break;
            case "join":
                if (menu)
                {
                    menu.ipInput.text = words.Length > 1 ? words[1] : "";
                    menu.OnJoin();
                }
                break;
            case "quit":
                menu?.OnQuit();
                break;
            case "leave":
                Object.FindObjectOfType<HudController>()?.OnLeave();
                break;
            case "left":
            case "right":
                Hold("Horizontal", words[0] == "left" ? -1 : 1, frames);
                break;
            case "up":
            case "down":
                Hold("Vertical", words[0] == "down" ? -1 : 1, frames);
                break;
            case "fire3":
            case "jump":
                // A released button reads as up only during the frame run at the end of this
                // method, after which RunFrame clears it.
                Input.ReleaseButton(words[0] == "jump" ? "Jump" : "Fire3");
                break;
            case "wait":
                // One frame always runs after the switch, so 'wait 5' runs 4 here plus that one,
                // and a plain 'wait' runs only that one.
                Frames(frames - 1);
                break;
            // A null result leaves peer null, so Frames skips it; peerRole -1 makes the first role
            // the host gives it count as a change.
            case "peer" when words.Length == 2 && words[1] == "join":
                peer = NetworkingManager.Singleton.ConnectRemoteClient()?.PlayerObject.GetComponent<PlayerMovement>();
                peerRole = -1;
                break;
            // Coordinates parse with the invariant culture, so a dot is the decimal mark whatever
            // the locale; without a live peer, or with bad numbers, the line falls to the help.
            case "peer" when words.Length == 3 && peer
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                peer.transform.position = new Vector3(x, y, 0);
                break;
            default:
                Console.WriteLine(Help);
                return;
        }
        Frames(1);
        if (!Application.quitRequested)
            Console.WriteLine(Screen());
    }

    /// <summary>
    /// The axis goes back to 0 after the frames, so movement does not carry into the next command.
    /// </summary>
    static void Hold(string axis, float value, int frames)
    {
        Input.SetAxis(axis, value);
        Frames(frames);
        Input.SetAxis(axis, 0);
    }

    // Runs frames; after each, the other machine does what its own game would on the host's orders.
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
            // !peer uses the Unity-style bool conversion, so a destroyed peer object counts as
            // none.
            if (!peer || peer.role.Value == peerRole)
                continue;
            peerRole = peer.role.Value;
            // A role other than -1 indexes the level's spawns, e.g. role 1 in Level2 puts the peer
            // at (0, 10, 0); -1 leaves it in place, and ready is true exactly when the role is not
            // -1.
            if (peerRole != -1)
                peer.transform.position = Object.FindObjectOfType<LevelController>().spawns[peerRole].position;
            peer.ready.Value = peerRole != -1;
        }
    }

    // What the screen would show, in a few lines.
    public static string Screen()
    {
        var lines = new List<string>();
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
        lines.Add("scenes: " + string.Join(", ", scenes.Select(s => s.name)));
        foreach (MainMenuController menu in Object.FindObjectsOfType<MainMenuController>())
            lines.Add("menu: " + menu.yourIpText.text);
        foreach (HudController hud in Object.FindObjectsOfType<HudController>())
            lines.Add($"hud: \"{hud.messageText.text}\", background alpha {hud.background.color.a:F2}");
        foreach (PlayerMovement p in Object.FindObjectsOfType<PlayerMovement>())
            lines.Add($"player{(p == peer ? " (other machine)" : "")} at {p.transform.position}: role {p.role.Value}, "
                + $"{(p.isActive ? "active" : "inactive")}, direction {p.skinAnim.GetInteger("Direction")}");
        foreach (CameraController c in Object.FindObjectsOfType<CameraController>())
            lines.Add("camera at " + c.transform.position);
        foreach (Door d in Object.FindObjectsOfType<Door>())
            lines.Add("door " + (d.mOpenSprite.gameObject.activeSelf ? "open" : "closed"));
        foreach (GroundSwitchButton b in Object.FindObjectsOfType<GroundSwitchButton>())
            lines.Add(b.mSwitchOnSprite.gameObject.activeSelf ? "switch on, sprite " + b.mSwitchOnSprite.sprite?.name : "switch off, sprite " + b.mSwitchOffSprite.sprite?.name);
        // Fog is found through each scene's root objects with GetComponentsInChildren, which keeps
        // inactive objects, so a hidden fog still gets a line that FindObjectsOfType would drop.
        foreach (RoomBlackFog f in scenes.SelectMany(s => s.GetRootGameObjects()).SelectMany(g => g.GetComponentsInChildren<RoomBlackFog>()))
            lines.Add($"{f.gameObject.name} fog: alpha {f.GetComponent<MeshRenderer>().material.color.a:F2}, "
                + $"{(f.gameObject.activeSelf ? "shown" : "hidden")}, uncancellable {(f.mUncancellableBlackFog.gameObject.activeSelf ? "shown" : "hidden")}");
        foreach (VIsionCone cone in Object.FindObjectsOfType<VIsionCone>())
            lines.Add("vision cone: " + string.Join(" ", cone.GetComponent<MeshFilter>().mesh?.vertices ?? new Vector3[0]));
        AudioSource music = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        lines.Add($"music: {music.clip?.name}, {(music.isPlaying ? "playing" : "stopped")}, volume {music.volume:F2}");
        return string.Join(Environment.NewLine, lines);
    }
}
