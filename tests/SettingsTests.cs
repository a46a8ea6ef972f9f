/*
 * Covers the settings switches, the ad and purchase calls, the About box, the novice guide steps
 * and the play tips. Most tests run host processes whose log records each sound, vibration, ad and
 * billing call, and compare that log after Quit. One test runs UIMainPanel in-process with
 * IAPManager.Instance swapped, which is why the class shares the PlayerPrefs collection with
 * RulesTests.
 */
using UnityEngine;

/// <summary>Settings, ads and purchase, the About box, the novice guide and the play tips.</summary>
[Collection("PlayerPrefs")]
public class SettingsTests
{
    /// <summary>
    /// Level 42 with ExistenceNum 1 and 300 gold, with the guide done so the main panel takes taps.
    /// </summary>
    private const string Existence = "Level=i:42;NextLevelNum=i:42;ExistenceNum=i:1;NoviceGuide=i:3;Gold=i:300";

    /// <summary>On an existence level the default player is hit and dies within seconds.</summary>
    private static void Lose(HostSession host)
    {
        host.Send("tap OnPlay");
        host.WaitFor("== FailWinPanel", 30);
    }

    private static string[] Sounds(HostSession host)
    {
        // Keeps only the sound and vibrate lines, in order, so whole sequences can be compared
        // exactly.
        return host.Log.Split('\n').Where(l => l.StartsWith("sound") || l == "vibrate").ToArray();
    }

    [Fact]
    public void SoundAndVibrationSwitchOffAndStayOffAfterARestart()
    {
        using HostSession host = new HostSession(Existence);
        host.Send("wait 3");
        // The screen is cut from the settings panel's heading on, so its own gold and switch
        // labels are checked, not the main panel's.
        string set = host.Send("tap OnSet").Substring(host.Screen.IndexOf("== SetPanel"));
        Assert.Contains("GoldNum: 300", set);
        Assert.Contains("(SonndON)", set);
        Assert.Contains("(SonndOFF)", host.Send("tap OnSonnd"));
        Assert.Contains("(ShockOFF)", host.Send("tap OnShock"));
        host.Send("tap SetPanel/OnClose");
        Lose(host);
        Dictionary<string, string> saved = host.Quit();
        // Off is saved as 1 for both switches.
        Assert.Equal("1", saved["Sonnd"]);
        Assert.Equal("1", saved["Shock"]);
        // Only the taps up to the switch sound (OnSet, OnSonnd); the hits do not vibrate.
        Assert.Equal(new[] { "sound: ButtonAudio", "sound: ButtonAudio" }, Sounds(host));

        using HostSession again = new HostSession(File.ReadAllText(host.PrefsFile).Replace("\n", ";"));
        // This host starts from the first one's saved file, its newlines turned back into the
        // semicolons the constructor splits on, so both switches start off.
        again.Send("wait 3");
        Lose(again);
        again.Send("tap OnClose(0)");
        again.WaitFor("== MainPanel", 5);
        Assert.Contains("(SonndOFF)", again.Send("tap OnSet"));
        Assert.Contains("(ShockOFF)", again.Screen);
        Assert.Contains("(SonndON)", again.Send("tap OnSonnd"));
        Assert.Contains("(ShockON)", again.Send("tap OnShock"));
        again.Send("tap SetPanel/OnClose");
        // Turning sound back on saves 0.
        Assert.Equal("0", again.Quit()["Sonnd"]);
        // The taps after the sound came back on: OnShock and OnClose.
        Assert.Equal(new[] { "sound: ButtonAudio", "sound: ButtonAudio" }, Sounds(again));
    }

    [Fact]
    public void AnUnpaidPurchaseKeepsTheAdsAndTheAboutBoxClosesAfterASecond()
    {
        using HostSession host = new HostSession("Level=i:2;NextLevelNum=i:6;NoviceGuide=i:3");
        // About is tapped without waiting for loading; half a second later the box shows its
        // version text.
        host.Send("tap About");
        Assert.Contains("_verText: stub-1.0", host.Send("wait 0.5"));
        Assert.Contains("== About", host.Send("tap About"));
        host.Send("wait 0.6");
        // At 1.1 s after the first tap (0.5 + 0.6) a further About tap leaves no box on screen.
        Assert.DoesNotContain("== About", host.Send("tap About"));
        foreach (string button in new[] { "showChaping", "showVideo", "showBanner", "OnInternalPurchase", "OnPlay" })
        {
            host.Send("tap " + button);
        }
        Assert.Contains("== PlayTipsPanel", host.Screen);
        // Tapping the tips panel itself dismisses it.
        Assert.DoesNotContain("== PlayTipsPanel", host.Send("tap PlayTipsPanel"));
        host.Send("move 0 1 5");
        host.WaitFor("== WinPanel", 10);
        // An unpaid buy never writes the flag, so a missing key counts as 0.
        Assert.Equal("0", host.Quit().GetValueOrDefault("InternalPurchaseData", "0"));
        // Main's three calls, the request, the play's banner; then the win's interstitial.
        Assert.Contains("ad: interstitial\nad: video\nad: banner 1\nbilling: buy requested, unpaid\nad: banner 1\n", host.Log);
        // The search starts at the billing line, so the interstitial found must come after the
        // request, from the win.
        Assert.Contains("ad: interstitial", host.Log.Substring(host.Log.IndexOf("billing")));
    }

    [Fact]
    public void TheGuidePassesTapsOnlyThroughItsHole()
    {
        using HostSession host = new HostSession("Level=i:2;NextLevelNum=i:6;NoviceGuide=i:0;Gold=i:300");
        host.Send("wait 3");
        Assert.Contains("== NoviceGuidePanel", host.Screen);
        // At step 0 every button but the recruit's hole is covered; the covered tap is only
        // reported, as the later 285 shows no attack was bought.
        Assert.Contains("? OnAddAttack is covered by NoviceGuidePanel", host.Send("tap OnAddAttack"));
        host.Send("tap OnAddTeammate");
        Assert.DoesNotContain("== NoviceGuidePanel", host.Screen);
        Assert.Contains("GoldNum: 285", host.Screen);
        Assert.EndsWith("teammates 1 [1/w0]", host.World);
        // Passing through the hole pays 15 (300 to 285) and moves the guide to step 1.
        Assert.Equal("1", host.Quit()["NoviceGuide"]);
    }

    [Fact]
    public void LaterGuideStepsPointAtTheAttackThenTheDungeonThenTheAttackAgainAtLevelFive()
    {
        using HostSession host = new HostSession("Level=i:4;NextLevelNum=i:6;NoviceGuide=i:1;Gold=i:1000");
        host.Send("wait 3");
        // At step 1 the hole is over attack, and five taps take it from Lv1 to Lv6 and close the
        // panel.
        Assert.Contains("? OnAddTeammate is covered", host.Send("tap OnAddTeammate"));
        for (int i = 0; i < 5; i++)
        {
            host.Send("tap OnAddAttack");
        }
        Assert.DoesNotContain("== NoviceGuidePanel", host.Screen);
        Assert.Contains("AttackLevel: Lv6", host.Screen);
        host.Send("tap OnOpenCopy");
        // Opening the dungeon list brings a step that covers its close button and leaves dungeon 1
        // open, which starts a type 4 battle and saves step 3.
        Assert.Contains("? CopyPanel/OnClose is covered", host.Send("tap CopyPanel/OnClose"));
        host.Send("tap CopyPanel/1/OnOpneGame");
        Assert.Contains("type 4 playing", host.World);
        Assert.Equal("3", host.Quit()["NoviceGuide"]);

        using HostSession level5 = new HostSession("Level=i:4;NextLevelNum=i:6;NoviceGuide=i:3;Gold=i:1000");
        level5.Send("wait 3");
        level5.Send("tap OnPlay");
        level5.Send("move 0 1 5");
        level5.WaitFor("== WinPanel", 10);
        level5.Send("tap OnClose(0)");
        level5.WaitFor("== MainPanel", 5);
        // Winning level 4 and closing brings a step onto the main panel that covers play until
        // five more attack levels are bought.
        Assert.Contains("== NoviceGuidePanel", level5.Screen);
        Assert.Contains("? OnPlay is covered by NoviceGuidePanel", level5.Send("tap OnPlay"));
        for (int i = 0; i < 5; i++)
        {
            level5.Send("tap OnAddAttack");
        }
        Assert.DoesNotContain("== NoviceGuidePanel", level5.Screen);
        level5.Send("tap OnPlay");
        // Level 5 then opens the boss panel with no guide left, and step 4 is saved.
        Assert.Contains("== BossPanel", level5.Screen);
        Assert.DoesNotContain("== NoviceGuidePanel", level5.Screen);
        Assert.Equal("4", level5.Quit()["NoviceGuide"]);
    }

    private sealed class PayingBilling : IAPManager
    {
        /// <summary>
        /// Pays at once, so the purchase's paid path runs inside the tap.
        /// </summary>
        public override void Buy(Action onPaid)
        {
            onPaid();
        }
    }

    /// <summary>In-process: the billing stand-in is replaced by one that pays.</summary>
    [Fact]
    public void APaidPurchaseSetsTheFlagAndNoInterstitialFollows()
    {
        IAPManager unpaid = IAPManager.Instance;
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        GameObject panel = new GameObject("MainPanel");
        // Under Unity's rules a component added to an inactive object does not run Awake or
        // OnEnable, so only OnInternalPurchase acts.
        panel.SetActive(false);
        IAPManager.Instance = new PayingBilling();
        panel.AddComponent<UIMainPanel>().OnInternalPurchase();
        // The static instance is put back right after the tap so later tests get the unpaid
        // billing again.
        IAPManager.Instance = unpaid;
        Assert.Equal(1, PlayeData.GetInternalPurchase());

        using HostSession host = new HostSession(Existence + ";InternalPurchaseData=i:1");
        host.Send("wait 3");
        Lose(host);
        host.Quit();
        Assert.DoesNotContain("ad: interstitial", host.Log);
        Assert.DoesNotContain("ad: banner 1", host.Log);
    }
}
