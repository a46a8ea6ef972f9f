/*
 * Plays dungeon levels opened from the CopyPanel, driven by the same HostSession text commands.
 * Time advances in 0.2 s steps, and a skill is picked whenever the skill panel pauses play. The
 * tests check the dungeon list's cleared, current and locked entries with their gold. They also
 * check that a first clear unlocks a skill and opens the card flop, that a repeat clear pays less
 * and opens no flop, and that a dungeon started from a late level still reaches its boss.
 */
using System.Text.RegularExpressions;

public class DungeonTests
{
    // AttackLevel 3400 shoots 10207 a bullet: the dungeon-2 boss (5000 × CopyNum) falls to one shot, before its flashes.
    private const string Save = "Level=i:6;NextLevelNum=i:12;NoviceGuide=i:3;CopyNum=i:2;AttackLevel=i:3400;AttackNumber=i:200";

    /// <summary>Runs 0.2 s at a time until the text shows; every 5 kills the skill panel pauses the game, so a skill is picked.</summary>
    private static void PlayUntil(HostSession host, string text, int steps = 150)
    {
        // The loop gives up after steps rounds, at most 30 s of play with the default 150, and
        // then lets the assertion below fail on the current screen.
        for (int i = 0; i < steps && !host.Screen.Contains(text); i++)
        {
            if (host.Screen.Contains("== SkillPanel"))
            {
                // Takes the first offered skill and confirms it, which closes the panel so the
                // next round can wait again.
                host.Send("tap OnClick 1");
                host.Send("tap OnChoiceSkill");
            }
            else
            {
                host.Send("wait 0.2");
            }
        }
        Assert.Contains(text, host.Screen);
    }

    private static int Number(string screen, string name)
    {
        // Reads the digits after the first "name: " on the screen; if the name is absent the group
        // is empty and int.Parse throws.
        return int.Parse(Regex.Match(screen, name + ": (\\d+)").Groups[1].Value);
    }

    [Fact]
    public void FirstClearUnlocksASkillPaysInFullAndOpensTheCardFlop()
    {
        using HostSession host = new HostSession(Save);
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        // With CopyNum 2 in the save, dungeon 1 shows as cleared, 2 as current and 3 to 5 as
        // locked, each listed with its gold.
        foreach (string text in new[] { "(1/Cleared)", "1/Gold: 300", "(2/Current)", "2/Gold: 1000", "(3/Locked)", "3/Gold: 1200", "(4/Locked)", "4/Gold: 2000", "(5/Locked)", "5/Gold: 2500" })
        {
            Assert.Contains(text, host.Screen);
        }
        // A locked dungeon's cover takes the touch.
        Assert.Contains("? 4/OnOpneGame is covered by Mesh", host.Send("tap 4/OnOpneGame"));
        Assert.Contains("== CopyPanel", host.Screen);
        host.Send("tap 2/OnOpneGame");
        Assert.Contains("world: level 2 type 4 playing", host.World);
        host.Send("wait 1");
        Assert.Contains("== ExistencePanel", host.Screen);
        Assert.Contains("(Copy)", host.Screen);
        PlayUntil(host, "Progress/ProgressNum: %");
        Assert.Contains("boss hp", host.World);
        PlayUntil(host, "== WinPanel");
        // The total is refreshed by the panel's Update, a frame after it opens.
        host.Send("wait 0.1");
        foreach (string text in new[] { "(CopyWin)", "(CopyWin/Icon0 8)", "RewardGold: 1000", "VideoGold: 3000", "GoldNumber: 1000" })
        {
            Assert.Contains(text, host.Screen);
        }

        host.Send("tap OnClose(0)");
        Assert.DoesNotContain("(CopyWin)", host.Screen);
        // The first card's flop button is still off 3.2 s after the win panel closes and is on 0.3
        // s later.
        Assert.Contains("[CopyReward/Card_1/OnFlop(1) - off]", host.Send("wait 3.2"));
        Assert.Contains("[CopyReward/Card_1/OnFlop(1)]", host.Send("wait 0.3"));
        // While the card panel is up, it covers both win panel buttons, so taps on them are
        // refused.
        foreach (string button in new[] { "WinPanel/OnVideo", "WinPanel/OnClose(0)" })
        {
            Assert.Contains("? " + button + " is covered by CopyReward", host.Send("tap " + button));
        }
        host.Send("tap OnFlop(1)");
        int first = Number(host.Screen, "FlopGoldNumber_1");
        Assert.Contains(first, new[] { 1000, 3000, 5000 });
        // The shown total is the 1000 clear reward plus the first card; a 3000 card gives 4000,
        // for example.
        Assert.Equal(1000 + first, Number(host.Screen, "GoldNumber"));
        Assert.Contains("[CopyReward/Card_2/OnFlop(2) - off]", host.Screen);
        // The second card is opened through the ad button and must give a different amount from
        // the first.
        host.Send("tap OnAdsReward(2)");
        int second = Number(host.Screen, "FlopGoldNumber_2");
        Assert.Contains(second, new[] { 1000, 3000, 5000 });
        Assert.NotEqual(first, second);
        host.Send("tap OnCopyReward");
        host.WaitFor("PlayLevel: LEVEL 6", 5);
        Assert.Contains("world: level 6 type 0", host.World);

        Dictionary<string, string> saved = host.Quit();
        // Saved gold is the clear reward plus both cards, for example 1000 + 3000 + 5000 = 9000.
        // CopyNum moves from 2 to 3 and SkillUnlockerNum is written as 9.
        Assert.Equal((1000 + first + second).ToString(), saved["Gold"]);
        Assert.Equal("9", saved["SkillUnlockerNum"]);
        Assert.Equal("3", saved["CopyNum"]);
        Assert.Contains("ad: video", host.Log);
    }

    [Fact]
    public void RepeatClearPaysHalfAndOpensNoFlop()
    {
        using HostSession host = new HostSession(Save);
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        host.Send("tap 1/OnOpneGame");
        Assert.Contains("world: level 1 type 4 playing", host.World);
        PlayUntil(host, "== WinPanel");
        Assert.DoesNotContain("(CopyWin)", host.Screen);
        // Replaying the already cleared dungeon 1 pays 300, or 900 through the video. CopyNum
        // stays at 2 and no SkillUnlockerNum key is written.
        Assert.Contains("RewardGold: 300", host.Screen);
        Assert.Contains("VideoGold: 900", host.Screen);
        host.Send("tap OnClose(0)");
        Assert.DoesNotContain("CopyReward", host.Screen);
        host.WaitFor("PlayLevel: LEVEL 6", 5);

        Dictionary<string, string> saved = host.Quit();
        Assert.Equal("300", saved["Gold"]);
        Assert.Equal("2", saved["CopyNum"]);
        Assert.False(saved.ContainsKey("SkillUnlockerNum"));
    }

    [Fact]
    public void AfterTheExistenceLevelsADungeonStillEndsInItsBoss()
    {
        using HostSession host = new HostSession("Level=i:43;NextLevelNum=i:44;LevelDisplayIndex=i:7;ExistenceNum=i:1;NoviceGuide=i:3;CopyNum=i:2;AttackLevel=i:3400;AttackNumber=i:200");
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        host.Send("tap 1/OnOpneGame");
        PlayUntil(host, "Progress/ProgressNum: %");
        Assert.Contains("boss hp", host.World);
    }
}
