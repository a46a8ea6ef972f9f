/// <summary>Existence levels (after level 41), the skill panel and the pause menu.</summary>
public class ExistenceTests
{
    private const string Save = "Level=i:42;NextLevelNum=i:42;ExistenceNum=i:1;NoviceGuide=i:3;Gold=i:1000;AttackLevel=i:50;AttackNumber=i:200;CharacterLevel=i:2";

    private static List<int> Offered(HostSession host)
    {
        return host.Screen.Split('\n').Where(l => l.StartsWith("[OnClick ")).Select(l => int.Parse(l.Substring(9).TrimEnd(']'))).ToList();
    }

    /// <summary>Confirms the first offered skill out of ids.</summary>
    private static int Choose(HostSession host, params int[] ids)
    {
        int id = Offered(host).First(ids.Contains);
        host.Send("tap OnClick " + (Offered(host).IndexOf(id) + 1));
        Assert.DoesNotContain("== SkillPanel", host.Send("tap OnChoiceSkill"));
        return id;
    }

    private static HostSession Play(string save, int seed)
    {
        HostSession host = new HostSession(save, seed);
        host.Send("wait 3");
        host.Send("tap OnPlay");
        return host;
    }

    [Fact]
    public void WavesAndSkillPanelsLeadToTheWin()
    {
        using HostSession host = new HostSession(Save, 2);
        host.Send("wait 3");
        Assert.Contains("Existence/ExistenceLevel: 1", host.Screen);
        Assert.DoesNotContain("[OnPlay]", host.Screen);
        host.Send("tap Existence/OnPlay");
        Assert.Contains("WaveTxt: 1/4", host.Send("wait 1"));
        Assert.Contains("SkillTxt: LEVEL1", host.Screen);
        Assert.Contains("GoldTxt: 1000", host.Screen);
        Assert.Matches("level 4[234] type 1 playing", host.World);
        host.Send("tap OnSuspend");
        string paused = host.World;
        Assert.Contains("(SuspendBg)", host.Send("wait 1"));
        Assert.Equal(paused, host.World);
        host.Send("tap SuspendBg/OnOpen");
        host.Send("wait 2");
        Assert.NotEqual(paused, host.World);
        // Seed 2: a teammate appears behind the player and joins on touch.
        host.Send("move 0 -1 1.2");
        Assert.EndsWith("teammates 2 [1/w0,1/w0]", host.World);
        host.WaitFor("== SkillPanel", 20);
        Assert.Contains("SkillTxt: LEVEL2", host.Screen);
        paused = host.World;
        host.Send("tap RefreshSkill");
        Assert.DoesNotContain("[RefreshSkill]", host.Send("wait 1"));
        Assert.Equal(paused, host.World);
        int id = Offered(host)[1];
        host.Send("tap OnClick 2");
        Assert.Contains($"(Introduce {id})", host.Screen);
        Assert.Contains($"(OnClick/Mark {id})", host.Screen);
        bool lastWave = false;
        for (int i = 0; i < 200 && !host.Screen.Contains("== WinPanel"); i++)
        {
            if (host.Screen.Contains("== SkillPanel"))
            {
                Choose(host, Offered(host).ToArray());
            }
            lastWave |= host.Send("wait 1").Contains("WaveTxt: 4/4");
        }
        Assert.True(lastWave);
        Assert.Contains("RewardGold: 300", host.Screen);
        Assert.Equal("2", host.Quit()["ExistenceNum"]);
        // At skill level 5 and on the win.
        Assert.Equal(3, host.Log.Split("ad: interstitial").Length);
    }

    [Fact]
    public void WeaponSkillsArmTheFirstUnarmedTeammateThenThePlayer()
    {
        using HostSession host = Play(Save, 1);
        host.WaitFor("== SkillPanel", 20);
        int first = Choose(host, 0, 1, 2, 3);
        Assert.Contains("weapon 0 ", host.World);
        Assert.EndsWith($"teammates 1 [1/w{first + 1}]", host.World);
        host.WaitFor("== SkillPanel", 30);
        int second = Choose(host, 0, 1, 2, 3);
        Assert.Contains($"weapon {second + 1} ", host.World);
        Assert.EndsWith($"teammates 1 [1/w{first + 1}]", host.World);
    }

    /// <summary>Kills in the six seconds after the skill picked at the first skill panel.</summary>
    private static int KillsAfterPick(int skill)
    {
        // Seed 1 offers the turret (4) and the critical hit (5), which first changes nothing. An
        // enemy has 89 hp: one turret bullet kills it, the player needs two shots.
        using HostSession host = Play("Level=i:43;NextLevelNum=i:42;ExistenceNum=i:1;NoviceGuide=i:3;Gold=i:1000;AttackLevel=i:27;AttackNumber=i:200;CharacterLevel=i:1;SkillUnlockerNum=i:6", 1);
        host.WaitFor("== SkillPanel", 20);
        Choose(host, skill);
        host.Send("wait 6");
        return int.Parse(host.Quit()["TaskTargetData"].Split('|')[0]);
    }

    [Fact]
    public void TheTurretHurtsEnemiesAndIsOfferedTwiceAtMost()
    {
        Assert.True(KillsAfterPick(4) > KillsAfterPick(5));
        // Seed 5 offers the turret (4) in the first two panels.
        using HostSession host = Play(Save, 5);
        for (int panel = 0; panel < 4; panel++)
        {
            host.WaitFor("== SkillPanel", 40);
            if (panel >= 2)
            {
                Assert.DoesNotContain(4, Offered(host));
                host.Send("tap RefreshSkill");
                host.Send("wait 0.1");
                Assert.DoesNotContain(4, Offered(host));
            }
            Choose(host, panel < 2 ? new[] { 4 } : new[] { 0, 1, 2, 3 });
        }
        host.Quit();
        Assert.Contains("sound: MachineGunTowerAudio", host.Log);
    }

    [Fact]
    public void GrenadesHurtAnEnemyThatReachedThePlayer()
    {
        // Seed 21 offers the grenade (12) first; its blast logs each hurt enemy.
        using HostSession host = Play("Level=i:42;NextLevelNum=i:42;ExistenceNum=i:1;NoviceGuide=i:3;CharacterLevel=i:1;AttackLevel=i:10;AttackNumber=i:2000;SkillUnlockerNum=i:13", 21);
        host.WaitFor("== SkillPanel", 20);
        Choose(host, 12);
        // The first grenade flies before the enemies arrive, the next ones at an enemy by the player.
        host.WaitFor("nearest 1.0", 10);
        host.Send("wait 10");
        host.Quit();
        Assert.True(host.Log.Split("伤害").Length > 2);
    }

    [Fact]
    public void TheSpeedSkillAddsAFifth()
    {
        // Seed 4 offers the speed skill (6) in the first panel.
        using HostSession host = Play(Save + ";SkillUnlockerNum=i:7", 4);
        host.WaitFor("== SkillPanel", 20);
        Assert.Contains("speed 5 ", host.World);
        Choose(host, 6);
        Assert.Contains("speed 6 ", host.World);
    }

    [Fact]
    public void TheDroneStopsShootingABossThatFlashedOutOfItsReach()
    {
        // Dungeon 3, seed 10: the drone (8) is offered first.
        using HostSession host = new HostSession("Level=i:12;NextLevelNum=i:12;NoviceGuide=i:3;CopyNum=i:3;SkillUnlockerNum=i:9;CharacterLevel=i:2;AttackLevel=i:100;AttackNumber=i:200", 10);
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        host.Send("tap 3/OnOpneGame");
        host.WaitFor("== SkillPanel", 20);
        Choose(host, 8);
        // The boss, the drone's target, flashes 18 away, out of the drone's reach (10) and the pistol's (8):
        // a drone that kept its old target shot it on from there.
        host.WaitFor("enemies 1 nearest 18.0 boss hp", 10);
        string hp = System.Text.RegularExpressions.Regex.Match(host.Send("wait 1"), "boss hp \\d+ ").Value;
        Assert.NotEmpty(hp);
        Assert.Contains(hp, host.Send("wait 2"));
    }
}
