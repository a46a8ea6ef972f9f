/// <summary>
/// Starts the host from an empty save and from a saved game. An empty save shows the login panel,
/// and three seconds later goes straight into level 1's battle with no gold, moving 5 units a
/// second and logging the ad setup. A saved game opens the main panel with its stored gold and
/// level and first-level prices of 15, and quitting saves TimeNowData as an invariant-culture time
/// within five minutes of now.
/// </summary>
public class StartTests
{
    [Fact]
    public void NewSaveGoesFromLoadingIntoTheFirstBattle()
    {
        using HostSession host = new HostSession("");
        Assert.Contains("== LoginPanel", host.Screen);
        host.Send("wait 3");
        Assert.DoesNotContain("== LoginPanel", host.Screen);
        Assert.Contains("== BattlePanel", host.Screen);
        Assert.Contains("GoldNum: 0", host.Screen);
        Assert.Contains("world: level 1 type 0 playing", host.Screen);
        host.Send("move 0 1 1");
        Assert.Contains("pos (0.0, 2.7, 5.0)", host.World);
        host.Quit();
        Assert.Contains("ad: init", host.Log);
    }

    [Fact]
    public void SavedGameOpensTheMainPanelAndSavesTheTimeOnQuit()
    {
        using HostSession host = new HostSession("Level=i:2;NextLevelNum=i:6;Gold=i:500;NoviceGuide=i:3");
        host.Send("wait 3");
        Assert.DoesNotContain("== LoginPanel", host.Screen);
        foreach (string text in new[] { "GoldNum: 500", "PlayLevel: LEVEL 2", "AttackNum: 15", "HpNum: 15", "TeammateNum: 15", "AttackLevel: Lv1" })
        {
            Assert.Contains(text, host.Screen);
        }
        Dictionary<string, string> saved = host.Quit();
        Assert.True(DateTime.TryParse(saved["TimeNowData"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime time));
        Assert.True((DateTime.Now - time).TotalMinutes < 5);
    }
}
