/// <summary>The mended faults of BattleController.RefreshTaskTarget, MissileController.Spawn and EnemyMelee's aim.</summary>
public class FaultTests
{
    [Fact]
    public void AKillCountsTheMirroredTaskSlotFromItsOwnValue()
    {
        using HostSession host = new HostSession("Level=i:2;NextLevelNum=i:6;NoviceGuide=i:3;TaskTargetData=s:999999|0|0|0|0|0|0|0");
        host.Send("wait 3");
        host.Send("tap OnPlay");
        // At (-4, 5) only the enemy at (-2, 12) is in the pistol's range.
        host.Send("move -1 0 0.8");
        host.Send("move 0 1 1");
        for (int i = 0; i < 20 && !host.World.Contains("enemies 2 "); i++)
        {
            host.Send("wait 0.2");
        }
        Assert.Contains("enemies 2 ", host.World);
        Assert.Equal("999999|0|0|0|0|0|1|0", host.Quit()["TaskTargetData"]);
    }

    [Fact]
    public void AnEnemyMissileThatHitThePlayerBlastsEnemiesWhenReusedAsHisRocket()
    {
        // Dungeon 1: each wave sends a ranged enemy first. The blast (10 + 3 * 64) kills one (200 hp).
        using HostSession host = new HostSession("Level=i:6;NextLevelNum=i:12;LevelDisplayIndex=i:1;NoviceGuide=i:3;AttackNumber=i:100;AttackLevel=i:64", 6);
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        host.Send("tap 1/OnOpneGame");
        host.WaitFor("== SkillPanel", 20);
        // 540 - 2 * 16: two enemy missiles (10 + level 6) have hit the player and gone back to the pool.
        Assert.Contains("hp 508 ", host.World);
        Assert.Contains("WaveTxt: 2/3", host.Screen);
        int rocket = host.Screen.Split('\n').Where(l => l.StartsWith("[OnClick")).ToList().IndexOf("[OnClick 3]") + 1;
        Assert.True(rocket > 0, "the rocket launcher (skill 3) is not offered");
        host.Send("tap OnClick " + rocket);
        host.Send("tap OnChoiceSkill");
        Assert.Contains("weapon 4 ", host.World);
        Assert.Contains("enemies 1 ", host.World);
        host.WaitFor("WaveTxt: 3/3", 4);
    }

    [Fact]
    public void ARangedEnemyAimsItsMissileAtTheTeammateItAttacks()
    {
        // Seed 12: wave 2's ranged enemy appears in range of the teammate walking in, so no path turns it; only its aim does.
        using HostSession host = new HostSession("Level=i:6;NextLevelNum=i:12;LevelDisplayIndex=i:1;NoviceGuide=i:3;AttackNumber=i:100;AttackLevel=i:64;CharacterLevel=i:2", 12);
        host.Send("wait 3");
        host.Send("tap OnOpenCopy");
        host.Send("tap 1/OnOpneGame");
        host.WaitFor("== SkillPanel", 20);
        Assert.Contains("hp 540 ", host.World);
        Assert.EndsWith("teammates 1 [1/w0]", host.World);
        host.Quit();
        // Its missile hit the teammate (the only hurt so far); aimed at the far player it would miss.
        Assert.Equal(2, host.Log.Split("vibrate").Length);
    }
}
