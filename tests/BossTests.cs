/*
 * Plays boss levels through a HostSession. Each session starts from a save string in PlayerPrefs
 * form, whose entries are joined by ';'. The tests send text commands such as wait, tap and move,
 * then check the text of Screen, World and Log. Quit hands back the saved keys as strings. The
 * three tests cover a win paid through the video button, a loss followed by a retry, and how the
 * starting BossHpData and BossFailData decide a later boss's hp.
 */
using System.Text.RegularExpressions;

public class BossTests
{
    [Fact]
    public void BossWinPaysEightHundredPlusVideoAndLeadsToLevelSix()
    {
        using HostSession host = new HostSession("Level=i:5;NextLevelNum=i:6;NoviceGuide=i:3;AttackLevel=i:1000;AttackNumber=i:200");
        host.Send("wait 3");
        host.Send("tap OnPlay");
        Assert.Contains("== BossPanel", host.Screen);
        Assert.DoesNotContain("ProgressNum", host.Screen);
        host.Send("move 0 1 2");
        Assert.Contains("Progress/ProgressNum: %100", host.Screen);
        Assert.Contains("boss hp 15000", host.World);
        host.Send("wait 1");
        // After a second of fighting, the percentage that showed 100 must have dropped; the range
        // also accepts values down to -1.
        Assert.InRange(int.Parse(Regex.Match(host.Screen, "ProgressNum: %(-?\\d+)").Groups[1].Value), -1, 99);
        host.WaitFor("== WinPanel", 10);
        foreach (string text in new[] { "RewardGold: 800", "VideoGold: 2400", "GoldNumber: 800", "(BoosWin)" })
        {
            Assert.Contains(text, host.Screen);
        }
        host.Send("tap OnVideo");
        host.WaitFor("PlayLevel: LEVEL 6", 5);
        Assert.Contains("world: level 6 type 0", host.World);

        Dictionary<string, string> saved = host.Quit();
        // No Gold is in the starting save, so 3200 is the 800 RewardGold plus the 2400 VideoGold
        // shown on the win panel.
        Assert.Equal("3200", saved["Gold"]);
        Assert.Equal("6", saved["Level"]);
        Assert.Equal("0", saved["BossFailData"]);
        Assert.Equal(3, Regex.Matches(host.Log, "移动").Count);
    }

    [Fact]
    public void SkillRingKillsALonePlayerAndTheRetryBossHasHalfHp()
    {
        using HostSession host = new HostSession("Level=i:5;NextLevelNum=i:6;NoviceGuide=i:3");
        host.Send("wait 3");
        host.Send("tap OnPlay");
        host.Send("move 0 1 2");
        Assert.Contains("boss hp 15000", host.World);
        // Step back out of the boss's reach: the ring still lands where the player stands.
        host.Send("move 0 -1 1.6");
        host.WaitFor("== FailWinPanel", 12);
        host.Send("tap OnClose(0)");
        host.WaitFor("== MainPanel", 5);
        host.Send("tap OnPlay");
        host.Send("move 0 1 2");
        // The lost fight halves the retry: 15000 on the first attempt becomes 7500. BossFailData
        // stays at 1 because the session quits before another result.
        Assert.Contains("boss hp 7500", host.World);
        Assert.Equal("1", host.Quit()["BossFailData"]);
    }

    [Fact]
    public void LaterBossesAddTheLastBossHpAndALossHalvesThatOnce()
    {
        // Each tuple is the starting BossFailData, the boss hp expected in the world and the
        // BossHpData saved afterwards. With BossHpData 5000 and no loss, the boss has 20000 and
        // 20000 is saved. After a loss it has 10000, but only 5000 is saved. BossFailData goes
        // back to 0 either way.
        foreach ((string fail, string hp, string savedHp) in new[] { ("0", "20000", "20000"), ("1", "10000", "5000") })
        {
            using HostSession host = new HostSession("Level=i:11;NextLevelNum=i:12;NoviceGuide=i:5;BossHpData=i:5000;BossFailData=i:" + fail);
            host.Send("wait 3");
            host.Send("tap OnPlay");
            host.Send("move 0 1 2");
            Assert.Contains("boss hp " + hp, host.World);
            Dictionary<string, string> saved = host.Quit();
            Assert.Equal(savedHp, saved["BossHpData"]);
            Assert.Equal("0", saved["BossFailData"]);
        }
    }
}
