/// <summary>
/// Plays reward level 3 with 100 gold: the run's own counter starts at 0, pillars and boxes pay
/// 215, the win's video offer is three times that (645), and taking it saves 100 + 215 + 645 = 960
/// gold and level 4.
/// </summary>
public class RewardLevelTests
{
    [Fact]
    public void PillarsAndBoxesPayTheirGoldAndTheVideoTriplesIt()
    {
        using HostSession host = new HostSession("Level=i:3;NextLevelNum=i:6;NoviceGuide=i:3;Gold=i:100;CharacterLevel=i:2");
        host.Send("wait 3");
        host.Send("tap OnPlay");
        Assert.Contains("== RewardLevelPanel", host.Screen);
        Assert.Contains("GoldNum: 0", host.Screen);
        host.WaitFor("(GoldEffect)", 5);
        host.WaitFor("== WinPanel", 20);
        Assert.Contains("RewardGold: 215", host.Screen);
        Assert.Contains("VideoGold: 645", host.Screen);
        Assert.Contains("GoldNumber: 315", host.Screen);
        host.Send("tap OnVideo");
        host.WaitFor("PlayLevel: LEVEL 4", 5);

        Dictionary<string, string> saved = host.Quit();
        Assert.Equal("960", saved["Gold"]);
        Assert.Equal("4", saved["Level"]);
        Assert.Contains("ad: video", host.Log);
    }
}
