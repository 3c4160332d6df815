/*
 * Covers the branches and error paths beneath FeatureTests, using its helpers, and often calls
 * Play a second time in one test so that a fresh boot checks the opposite case.
 */
using System.Linq;
using MLAPI;
using MLAPI.Transports.UNET;
using UnityEngine;
using Xunit;
using static FeatureTests;

// The rules, branches and error paths that those features rest on.
public class RuleTests
{
    [Fact]
    public void JoinTakesTheDefaultAddressAndStaysInTheMenuWithAnUnusableOne()
    {
        Play("join");
        Assert.Equal("203.0.113.10", Find<UnetTransport>().ConnectAddress);
        Assert.True(NetworkingManager.Singleton.IsClient);
        Play("join nowhere");
        Assert.False(NetworkingManager.Singleton.IsClient);
        Assert.Equal("Main,MainMenu", Loaded());
    }

    [Fact]
    public void SwitchWaitsForBothPlayersAndForThePlayerToStepOff()
    {
        // With only the local copy and no peer, standing on the switch leaves it off.
        Play("host", "fire3", "right 30", "down 20");
        Assert.True(Find<GroundSwitchButton>().mSwitchOffSprite.gameObject.activeSelf);
        // Up 8 and down 8 move only 0.8 units, which is not enough to leave the switch, so it
        // stays on and the door open.
        PlayMatch("right 30", "down 20", "up 8", "down 8");
        Assert.True(Find<GroundSwitchButton>().mSwitchOnSprite.gameObject.activeSelf);
        Assert.True(Find<Door>().mOpenSprite.gameObject.activeSelf);
    }

    [Fact]
    public void InactivePlayerFadesNoFogAndOpensNoWindow()
    {
        Play("host", "wait 20");
        RoomBlackFog room1 = Find<Window>().mRoom1BlackFog;
        Assert.Equal(1f, room1.GetComponent<MeshRenderer>().material.color.a);
        Assert.True(room1.mUncancellableBlackFog.gameObject.activeSelf);
        // The peer is placed at the window's position (-2, 3.5) and still gets no cone, because
        // only the active player opens the window.
        PlayMatch("peer -2 3.5", "wait 5");
        Assert.Null(Find<VIsionCone>());
        Assert.True(Find<Window>().mRoom2BlackFog.mUncancellableBlackFog.gameObject.activeSelf);
    }

    [Fact]
    public void Fire3AndJumpWithTheWrongCountChangeNothing()
    {
        PlayMatch("fire3");
        Assert.Equal(2, Object.FindObjectsOfType<PlayerMovement>().Length);
        Assert.Equal("(0.00, 10.00, 0.00)", Player(1).transform.position.ToString());
        Play("host", "jump");
        Assert.Equal(-1, Find<LevelController>().GetLocal2PControlledPlayer());
    }

    [Fact]
    public void AfterTheLastLevelAndAfterLeaveANewGameStarts()
    {
        foreach (string end in new[] { "peer 0 0.5", "leave" })
        {
            // Each pass first ends Level2 at 0 0.5 and waits 160 into Level1, then finishes either
            // by winning or by leaving.
            PlayMatch("peer 0 0.5", "wait 160", end, "wait");
            Assert.Equal("Main,MainMenu", Loaded());
            Boot.Do("host");
            Boot.Do("peer join");
            Assert.Equal("Main,Hud,Level2", Loaded());
            Assert.Equal(1, Player(1).role.Value);
        }
    }
}
