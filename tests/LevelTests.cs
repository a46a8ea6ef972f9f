/// <summary>Playing a main-line level, winning and losing.</summary>
public class LevelTests
{
    /// <summary>
    /// Level 2 with 1000 gold lets each gold figure be traced: a win's 300 makes 1300, and the 900
    /// video on top of that makes 2200.
    /// </summary>
    private const string Level2 = "Level=i:2;NextLevelNum=i:6;NoviceGuide=i:3;Gold=i:1000";
    // Level 40, no upgrades: an enemy hit (2 + level) outdoes the player's 40 hp.
    private const string Level40 = "Level=i:40;NextLevelNum=i:42;LevelDisplayIndex=i:6;NoviceGuide=i:3;Gold=i:1000";

    [Fact]
    public void ClearingTheEnemiesAndTheBaseWavesWinsAndOpensTheNextLevel()
    {
        using HostSession host = new HostSession(Level2);
        host.Send("wait 3");
        host.Send("tap OnPlay");
        Assert.Contains("== PlayTipsPanel", host.Screen);
        Assert.Contains("== BattlePanel", host.Screen);
        Assert.Contains("type 0 playing", host.World);
        // Movement runs at 5 units a second from z 0, so two seconds of forward input lands at z
        // 10.0.
        host.Send("move 0 1 2");
        Assert.Contains("pos (0.0, 2.7, 10.0)", host.World);
        host.WaitFor("enemies 0", 5);
        // The second walk starts only once the field shows no enemies, the order the test name
        // gives: enemies first, then the base waves.
        host.Send("move 0 1 3");
        host.WaitFor("== WinPanel", 10);
        // The win pays 300, the offered video is three times that (900), and the shown total is
        // 1000 + 300.
        foreach (string text in new[] { "RewardGold: 300", "VideoGold: 900", "GoldNumber: 1300" })
        {
            Assert.Contains(text, host.Screen);
        }
        Assert.Contains("type 0 win", host.World);
        // Closing without the video keeps the 1300 and moves the main panel on to level 3.
        host.Send("tap OnClose(0)");
        host.WaitFor("PlayLevel: LEVEL 3", 5);
        Assert.Contains("GoldNum: 1300", host.Screen);
    }

    [Fact]
    public void DyingPaysThirtyAndRetriesTheSameLevel()
    {
        using HostSession host = new HostSession(Level40);
        host.Send("wait 3");
        host.Send("tap OnPlay");
        // With an enemy hit of 42 (2 + 40) against 40 hp, 1.5 s of walking is enough to die; the
        // fail panel must follow within five seconds.
        host.Send("move 0 1 1.5");
        host.WaitFor("== FailWinPanel", 5);
        // A loss pays 30, its video offer is three times that (90), and the total is 1000 + 30.
        foreach (string text in new[] { "RewardGold: 30", "VideoGold: 90", "GoldNumber: 1030", "FailEffectParent/FailEffect" })
        {
            Assert.Contains(text, host.Screen);
        }
        Assert.Contains("type 0 fail", host.World);
        Assert.DoesNotContain("== BattlePanel", host.Screen);
        host.Send("tap OnClose(0)");
        host.WaitFor("== MainPanel", 5);
        Assert.Contains("PlayLevel: LEVEL 40", host.Screen);
        Assert.Contains("GoldNum: 1030", host.Screen);
        // The retry starts idle with the player back at level 1 and full 40 hp.
        Assert.Contains("type 0 idle | player lv 1 hp 40 ", host.World);
    }

    [Fact]
    public void ARecruitJoinsOnTouchFollowsIntoTheBaseAndTheWinVideoPaysNineHundred()
    {
        using HostSession host = new HostSession(Level2);
        host.Send("wait 3");
        host.Send("tap OnPlay");
        // A sideways step alone does not pick up the recruit; it joins only once the forward walk
        // reaches it.
        host.Send("move 1 0 0.6");
        Assert.EndsWith("teammates 0", host.World);
        host.Send("move 0 1 1.2");
        Assert.EndsWith("teammates 1 [1/w0]", host.World);
        host.Send("wait 3");
        host.Send("move -1 0 0.6");
        // The player stops at z 21, short of the base zone (z 22-26); only a follower ahead of
        // him can step into it and pull him to its centre.
        host.Send("move 0 1 3");
        Assert.Contains("2.7, 21.0) | enemies 0", host.World);
        host.WaitFor("2.7, 24.0)", 3);
        host.WaitFor("== WinPanel", 10);
        host.Send("tap OnVideo");
        host.WaitFor("PlayLevel: LEVEL 3", 5);
        // The win video pays the 300 reward and the 900 video on top of 1000, 2200 in all, then
        // opens level 3.
        Assert.Contains("GoldNum: 2200", host.Screen);
    }

    [Fact]
    public void ReturnAndTheFailVideoLeadBackToTheSameLevel()
    {
        using HostSession host = new HostSession(Level40);
        host.Send("wait 3");
        host.Send("tap OnPlay");
        // Leaving through the return button keeps level 40 and ends the battle.
        host.Send("tap BattlePanel/OnReturn");
        host.WaitFor("== MainPanel", 5);
        Assert.DoesNotContain("== BattlePanel", host.Screen);
        Assert.Contains("PlayLevel: LEVEL 40", host.Screen);
        Assert.Contains("type 0 idle", host.World);
        host.Send("tap OnPlay");
        host.Send("move 0 1 1.5");
        host.WaitFor("== FailWinPanel", 5);
        host.Send("tap OnVideo");
        host.WaitFor("== MainPanel", 5);
        Assert.Contains("PlayLevel: LEVEL 40", host.Screen);
        // 1120 is 1000 + 30 for the loss + 90 for the fail video, so the earlier return added no
        // gold.
        Assert.Contains("GoldNum: 1120", host.Screen);
    }
}
