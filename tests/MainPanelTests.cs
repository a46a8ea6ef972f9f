/// <summary>Upgrades, recruits and the videos on the main panel.</summary>
public class MainPanelTests
{
    /// <summary>
    /// Every save here is level 2 with the guide finished; each test appends its own Gold and,
    /// where needed, CharacterLevel.
    /// </summary>
    private const string Save = "Level=i:2;NextLevelNum=i:6;NoviceGuide=i:3;";

    [Fact]
    public void UpgradesAndARecruitPayTheirCostAndRaiseIt()
    {
        using HostSession host = new HostSession(Save + "Gold=i:1000");
        host.Send("wait 3");
        Assert.Contains("hp 40 ", host.World);
        host.Send("tap OnAddAttack");
        // Each upgrade's first level costs 15: attack takes 1000 to 985 and its next price is 30.
        foreach (string text in new[] { "AttackLevel: Lv2", "AttackNum: 30", "GoldNum: 985" })
        {
            Assert.Contains(text, host.Screen);
        }
        host.Send("tap OnAddHp");
        // Hp also costs 15 (985 to 970), its next price is 115, and the player's hp rises from 40
        // to 45.
        foreach (string text in new[] { "HpLevel: Lv2", "HpNum: 115", "GoldNum: 970" })
        {
            Assert.Contains(text, host.Screen);
        }
        Assert.Contains("hp 45 ", host.World);
        host.Send("tap OnAddTeammate");
        // A recruit costs 15 as well (970 to 955), its next price is 265, and it adds one level-1
        // teammate with weapon 0.
        foreach (string text in new[] { "TeammateLevel: Lv2", "GoldNum: 955", "TeammateNum: 265" })
        {
            Assert.Contains(text, host.Screen);
        }
        Assert.EndsWith("teammates 1 [1/w0]", host.World);
    }

    [Fact]
    public void TheFifthLevelOneHeroMergesThemIntoTheLevelTwoPlayer()
    {
        using HostSession host = new HostSession(Save + "Gold=i:1000;CharacterLevel=i:4");
        host.Send("wait 3");
        // CharacterLevel 4 gives three level-1 teammates besides the player.
        Assert.Contains("player lv 1 ", host.World);
        Assert.EndsWith("teammates 3 [1/w0,1/w0,1/w0]", host.World);
        host.Send("tap OnAddTeammate");
        // The fifth level-1 hero merges all of them into a level-2 player whose hp doubles from 40
        // to 80.
        Assert.Contains("player lv 2 hp 80 ", host.World);
        Assert.EndsWith("teammates 0", host.World);
    }

    [Fact]
    public void ShortGoldTurnsTheButtonsOffAndVideosStandIn()
    {
        using HostSession host = new HostSession(Save + "Gold=i:20");
        host.Send("wait 3");
        Assert.DoesNotContain("OnAddTeammateAds", host.Screen);
        host.Send("tap OnAddTeammate");
        // 20 - 15 leaves 5, short of the next recruit price of 265, and that is when the video
        // button appears.
        Assert.Contains("GoldNum: 5", host.Screen);
        Assert.Contains("[OnAddTeammateAds]", host.Screen);
        host.Send("tap OnAddTeammateAds");
        host.Send("wait 0.1");
        // The video recruit raises the level without charging, gold stays 5, so all three paid
        // buttons are off, and the video button is gone again.
        foreach (string text in new[] { "GoldNum: 5", "TeammateLevel: Lv3", "[OnAddTeammate - off]", "[OnAddAttack - off]", "[OnAddHp - off]" })
        {
            Assert.Contains(text, host.Screen);
        }
        Assert.DoesNotContain("OnAddTeammateAds", host.Screen);
        Assert.EndsWith("teammates 2 [1/w0,1/w0]", host.World);
        host.Send("tap OnVideo");
        // The main panel's video pays 3000 (5 to 3005), enough to turn the attack button back on.
        Assert.Contains("GoldNum: 3005", host.Screen);
        Assert.Contains("[OnAddAttack]", host.Screen);
        host.Quit();
        Assert.Contains("ad: video", host.Log);
    }
}
