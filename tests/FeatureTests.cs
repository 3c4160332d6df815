using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using MLAPI;
using MLAPI.Transports.UNET;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in world is static: one test at a time, each from a fresh Boot.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each of the game's features, through the example's Boot and its commands.
public class FeatureTests
{
    /// <summary>
    /// Each call begins with Boot.Start, so a second Play in the same test starts a new run instead
    /// of continuing the first.
    /// </summary>
    internal static void Play(params string[] commands)
    {
        Boot.Start();
        foreach (string command in commands)
            Boot.Do(command);
    }

    // Hosting, the other machine joined, both players ready; then the commands.
    internal static void PlayMatch(params string[] commands) => Play(new[] { "host", "peer join", "wait" }.Concat(commands).ToArray());

    /// <summary>
    /// Returns the first live object of the type, or null when none exists; several tests rely on
    /// that null to show something was destroyed or never made.
    /// </summary>
    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    /// <summary>
    /// Joins the loaded scene names in load order, giving strings such as "Main,Hud,Level2".
    /// </summary>
    internal static string Loaded() => string.Join(",", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
    internal static PlayerMovement Player(int client) => NetworkingManager.Singleton.ConnectedClientsList[client].PlayerObject.GetComponent<PlayerMovement>();
    internal static AudioSource Music => GameObject.Find("SoundManager").GetComponent<AudioSource>();
    internal static string Hud => Find<HudController>().messageText.text;

    /// <summary>
    /// Checks that the music begins quiet and reaches at least half volume after wait 60.
    /// </summary>
    [Fact]
    public void MainMenuAtStart()
    {
        Boot.Start();
        Assert.Equal("Main,MainMenu", Loaded());
        Assert.Equal("Your IP: " + IPManager.GetIP(), Find<MainMenuController>().yourIpText.text);
        Assert.Equal("mainMusic", Music.clip.name);
        Assert.True(Music.isPlaying && Music.volume < 0.1f);
        Boot.Do("wait 60");
        Assert.True(Music.volume >= 0.5f);
    }

    /// <summary>
    /// Zip pairs the plain and detailed lists by position, so both lists must come out in the same
    /// order, each detailed entry being the address, two spaces and text ending in Ethernet or
    /// Wireless80211.
    /// </summary>
    [Fact]
    public void IPLookup()
    {
        var v4 = IPManager.GetAllIPs(IPManager.ADDRESSFAM.IPv4, false);
        Assert.NotEmpty(v4);
        Assert.DoesNotContain("127.0.0.1", v4);
        Assert.All(v4, ip => Assert.Equal(AddressFamily.InterNetwork, IPAddress.Parse(ip).AddressFamily));
        var detailed = IPManager.GetAllIPs(IPManager.ADDRESSFAM.IPv4, true);
        Assert.Equal(v4.Count, detailed.Count);
        Assert.All(v4.Zip(detailed), p => Assert.Matches("^" + Regex.Escape(p.First) + "  .*(Ethernet|Wireless80211)$", p.Second));
        Assert.All(IPManager.GetAllIPs(IPManager.ADDRESSFAM.IPv6, false), ip => Assert.Equal(AddressFamily.InterNetworkV6, IPAddress.Parse(ip).AddressFamily));
        Assert.Equal(v4.Last(), IPManager.GetIP());
    }

    /// <summary>
    /// The instruction image must stay opaque through wait 245 and be gone by wait 365, while the
    /// HUD background has already faded by wait 110.
    /// </summary>
    [Fact]
    public void HostAGame()
    {
        Play("host");
        Assert.True(NetworkingManager.Singleton.IsHost);
        Assert.Equal("Main,Hud,Level2", Loaded());
        Assert.Equal("Waiting for the other player...", Hud);
        Assert.True(Player(0).IsLocalPlayer);
        Assert.True(Player(0).GetComponent<NetworkedObject>().IsSpawned);
        Assert.True(Find<Door>().GetComponent<NetworkedObject>().IsSpawned && Find<GroundSwitchButton>().GetComponent<NetworkedObject>().IsSpawned);
        Assert.Null(Find<LogicDestructor>());
        Image instructions = Find<InstructionController>().GetComponent<Image>();
        Boot.Do("wait 110");
        Assert.True(Find<HudController>().background.color.a < 0.01f);
        Assert.True(instructions.color.a > 0.99f);
        Boot.Do("wait 135");
        Assert.True(instructions.color.a > 0.99f);
        Boot.Do("wait 120");
        Assert.Null(Find<InstructionController>());
    }

    [Fact]
    public void JoinAGame()
    {
        Play("join 10.1.2.3");
        Assert.True(NetworkingManager.Singleton.IsClient && !NetworkingManager.Singleton.IsHost);
        Assert.Equal("10.1.2.3", Find<UnetTransport>().ConnectAddress);
        Assert.Equal("Main,Hud,Level2", Loaded());
        Assert.Equal("Waiting for the other player...", Hud);
        Assert.Null(Find<PlayerMovement>());
    }

    [Fact]
    public void Quit()
    {
        Play("quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MatchStart()
    {
        // The peer joins after wait 60 instead of right away, showing that roles depend on connect
        // order and not on timing.
        Play("host", "wait 60", "peer join");
        Assert.Equal(0, Player(0).role.Value);
        Assert.Equal(1, Player(1).role.Value);
        Assert.True(Player(0).isActive && Player(0).ready.Value);
        Assert.Equal(Find<LevelController>().spawns[0].position, Player(0).transform.position);
        Assert.Equal("", Hud);
        // Buttons can't be activated until one more wait after the join, which is why PlayMatch
        // ends with "wait".
        Assert.False(Find<MainController>().CanActivateButtons);
        Boot.Do("wait");
        Assert.True(Find<MainController>().CanActivateButtons);
        Assert.True(Music.isPlaying && Music.volume < 0.1f);
    }

    [Fact]
    public void MoveAndCamera()
    {
        PlayMatch("right 10");
        PlayerMovement p = Player(0);
        Assert.Equal(1f, p.transform.position.x, 3);
        Assert.Equal(2, p.skinAnim.GetInteger("Direction"));
        Assert.False(p.skinAnim.enabled);
        AudioSource sound = p.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip.name == "movingPlayer1");
        // The camera keeps z = -10 and follows the player's x and y, so x = 1 after right 10 gives
        // (1, 0, -10).
        Assert.Equal(new Vector3(1, 0, -10).ToString(), Find<CameraController>().transform.position.ToString());
        Assert.Equal(p.transform.position, Find<SnapToActivePlayer>().transform.position);
        Boot.Do("wait 30");
        Assert.False(sound.isPlaying);
        // Directions are up 0, down 1, right 2 and left 3; the earlier right plus these three
        // changes make the four ChangeDirection triggers.
        foreach ((string key, int direction) in new[] { ("up", 0), ("down", 1), ("left", 3) })
        {
            Boot.Do(key);
            Assert.Equal(direction, p.skinAnim.GetInteger("Direction"));
        }
        Assert.Equal(4, p.skinAnim.triggers.Count(t => t == "ChangeDirection"));
    }

    [Fact]
    public void SwitchAndDoors()
    {
        // Right 30 and down 20 put the host at (3, -2), on the switch; up 20 and down 20 then step
        // off and back on, which turns it off again.
        PlayMatch("right 30", "down 20");
        GroundSwitchButton button = Find<GroundSwitchButton>();
        Door door = Find<Door>();
        Assert.True(button.mSwitchOnSprite.gameObject.activeSelf && !button.mSwitchOffSprite.gameObject.activeSelf);
        Assert.Equal("Blue on", button.mSwitchOnSprite.sprite.name);
        Assert.True(door.mOpenSprite.gameObject.activeSelf && !door.mClosedSprite.gameObject.activeSelf);
        Assert.Equal("buttonOnSound", button.GetComponent<AudioSource>().lastOneShot.name);
        Boot.Do("up 20");
        Boot.Do("down 20");
        Assert.True(button.mSwitchOffSprite.gameObject.activeSelf && door.mClosedSprite.gameObject.activeSelf && !door.mOpenSprite.gameObject.activeSelf);
        Assert.Equal("Blue off", button.mSwitchOffSprite.sprite.name);
        Assert.Equal("buttonOffSound", button.GetComponent<AudioSource>().lastOneShot.name);
    }

    [Fact]
    public void RoomFog()
    {
        // At wait 49 the first room's fog is about half faded, and by wait 109 it is gone while
        // the second room's fog stays.
        PlayMatch("wait 49");
        Window window = Find<Window>();
        RoomBlackFog room1 = window.mRoom1BlackFog;
        Assert.Equal(0.5f, room1.GetComponent<MeshRenderer>().material.color.a, 1);
        Assert.False(room1.mUncancellableBlackFog.gameObject.activeSelf);
        Boot.Do("wait 60");
        Assert.False(room1.gameObject.activeSelf);
        Assert.True(window.mRoom2BlackFog.gameObject.activeSelf && window.mRoom2BlackFog.mUncancellableBlackFog.gameObject.activeSelf);
    }

    [Fact]
    public void WindowAndVisionCone()
    {
        // Left 20 and up 35 put the player at (-2, 3.5); the cone's apex is that point at z = -3,
        // and its other two corners lie at (-1000, +1500) and (+1000, +1500) from it.
        PlayMatch("left 20", "up 35");
        Window window = Find<Window>();
        Mesh cone = Find<VIsionCone>().GetComponent<MeshFilter>().mesh;
        Assert.Equal("(-2.00, 3.50, -3.00) (-1002.00, 1503.50, -3.00) (998.00, 1503.50, -3.00)", string.Join(" ", cone.vertices));
        Boot.Do("wait");
        // Assert.Same means the cone keeps its Mesh object across the wait and is not rebuilt as a
        // new one.
        Assert.Same(cone, Find<VIsionCone>().GetComponent<MeshFilter>().mesh);
        Assert.False(window.mRoom1BlackFog.mUncancellableBlackFog.gameObject.activeSelf || window.mRoom2BlackFog.mUncancellableBlackFog.gameObject.activeSelf);
        AudioSource sound = window.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip.name == "windowSound");
        Boot.Do("down 20");
        Assert.Null(Find<VIsionCone>());
        Assert.True(window.mRoom2BlackFog.mUncancellableBlackFog.gameObject.activeSelf);
        Boot.Do("wait 60");
        Assert.False(sound.isPlaying);
    }

    [Fact]
    public void VictoryAndNextLevel()
    {
        // Victory needs the host after up 50 and the peer placed at 0 5.5 together.
        PlayMatch("up 50", "peer 0 5.5");
        Assert.Equal("Victory!", Hud);
        Assert.True(Music.isPlaying && Music.clip.name == "victory" && !Music.loop);
        Boot.Do("wait 50");
        Assert.True(Find<VictoryBackgroundController>().GetComponent<Image>().color.a > 0.95f);
        Assert.Equal(0.5f, Find<HudController>().background.color.a, 1);
        Boot.Do("wait 110");
        // Winning on Level2 loads Level1 after wait 160, with roles kept and the two players put
        // back at (0, 0) and (0, -10).
        Assert.Equal("Main,Hud,Level1", Loaded());
        Assert.Equal(new[] { 0, 1 }, new[] { Player(0).role.Value, Player(1).role.Value });
        Assert.Equal("(0.00, 0.00, 0.00) (0.00, -10.00, 0.00)", Player(0).transform.position + " " + Player(1).transform.position);
        Assert.Equal("", Hud);
        // Meeting the same condition on Level1 at 0 0.5 ends the game and returns to the menu with
        // hosting stopped.
        Boot.Do("peer 0 0.5");
        Boot.Do("wait");
        Assert.Equal("Main,MainMenu", Loaded());
        Assert.False(NetworkingManager.Singleton.IsHost);
    }

    [Fact]
    public void Leave()
    {
        // Stop destroys every player object and empties ConnectedClientsList; hosting again must
        // then assign role 1 to the new peer.
        PlayMatch("leave");
        Assert.Equal("Main,MainMenu", Loaded());
        Assert.False(NetworkingManager.Singleton.IsHost);
        Assert.Empty(NetworkingManager.Singleton.ConnectedClientsList);
        Boot.Do("host");
        Boot.Do("peer join");
        Assert.Equal("Main,Hud,Level2", Loaded());
        Assert.Equal(1, Player(1).role.Value);
    }

    [Fact]
    public void LocalTwoCharacters()
    {
        // Fire3 without a peer makes a second character at (0, 10); right 5 moves only the
        // original to x = 0.5, and after jump the same command moves only the copy, which the
        // camera then follows.
        Play("host", "fire3", "right 5");
        PlayerMovement original = Player(0);
        PlayerMovement copy = Object.FindObjectsOfType<PlayerMovement>().Single(p => p != original);
        Assert.True(original.isActive && copy.isActive);
        Assert.Equal("(0.50, 0.00, 0.00) (0.00, 10.00, 0.00)", original.transform.position + " " + copy.transform.position);
        Boot.Do("jump");
        Boot.Do("right 5");
        Assert.Equal("(0.50, 0.00, 0.00) (0.50, 10.00, 0.00)", original.transform.position + " " + copy.transform.position);
        Assert.Equal(copy.transform, Find<CameraController>().target);
        Assert.Equal("The other player got disconnected!", Hud);
    }

    /// <summary>
    /// pauseMusic and restartMusic are checked only after a wait, while winGame switches to the
    /// victory clip at once.
    /// </summary>
    [Fact]
    public void MusicControl()
    {
        Boot.Start();
        soundController sound = Find<soundController>();
        sound.pauseMusic();
        Boot.Do("wait");
        Assert.False(Music.isPlaying);
        sound.restartMusic();
        Boot.Do("wait");
        Assert.True(Music.isPlaying && Music.clip.name == "mainMusic" && Music.volume < 0.1f);
        sound.winGame();
        Assert.True(Music.isPlaying && Music.clip.name == "victory" && !Music.loop);
    }
}
