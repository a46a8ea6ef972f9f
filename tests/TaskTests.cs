/*
 * Checks the daily task panel and offline gold through the host, putting task ids, progress slots
 * and timestamps in the starting save. TaskTargetData holds eight progress slots joined by '|',
 * where 999999 stands for a finished task, and TaskIDData holds the three drawn ids. Ago writes a
 * past time in the invariant culture, and OpenTasks opens the panel and waits before the asserts
 * read the screen.
 */
using System.Globalization;

/// <summary>Daily tasks and offline gold.</summary>
public class TaskTests
{
    private const string Save = "Level=i:2;NextLevelNum=i:6;NoviceGuide=i:3";

    private static string Ago(double minutes)
    {
        return DateTime.Now.AddMinutes(-minutes).ToString(CultureInfo.InvariantCulture);
    }

    private static void OpenTasks(HostSession host, double wait = 0.1)
    {
        host.Send("tap OnOpenTask");
        // The wait is formatted in the invariant culture so the host gets a dot as the decimal
        // separator, as in "wait 1.5".
        host.Send("wait " + wait.ToString(CultureInfo.InvariantCulture));
    }

    [Fact]
    public void TasksAreDrawnCompletedAndReplaced()
    {
        // Seed 3 draws tasks 2 (15 levels), 5 (30 waves) and 7 (25000 gold).
        using HostSession host = new HostSession(Save + ";Gold=i:500", 3);
        host.Send("wait 3");
        OpenTasks(host);
        // The three drawn tasks must have distinct descriptions; only the text from each colon on
        // is compared.
        Assert.Equal(3, host.Screen.Split('\n').Where(l => l.Contains("/TaskIntroduceTxt: ")).Select(l => l.Substring(l.IndexOf(':'))).Distinct().Count());
        foreach (string text in new[] { "Task0/GoldTxt: 3000", "Task0/ProgressNum: 0/15", "Task1/ProgressNum: 0/30", "Task2/ProgressNum: 0/25000", "[Task2/OnComplete - off]", "TimeTxt: 23:59" })
        {
            Assert.Contains(text, host.Screen);
        }
        host.Send("tap TaskPanel/OnClose");
        // With no gold gained yet nothing can be claimed, so the task button shows no badge.
        Assert.DoesNotContain("(OnOpenTask/tanhao)", host.Screen);
        for (int i = 0; i < 9; i++)
        {
            host.Send("tap OnVideo");
        }
        // Nine main-panel videos at 3000 each bring gold progress to 27000, past 25000, and the
        // badge appears.
        Assert.Contains("(OnOpenTask/tanhao)", host.Screen);
        OpenTasks(host);
        Assert.Contains("Task2/ProgressNum: 27000/25000", host.Screen);
        Assert.Contains("[Task2/OnComplete]", host.Screen);
        host.Send("tap Task2/OnComplete");
        // Claiming pays the task's 3000 on top of 500 + 27000.
        Assert.Contains("GoldNum: 30500", host.Screen);
        host.Send("tap Task2/OnAdsRevenue");
        Assert.DoesNotContain("获得 25000 金币", host.Screen);
        // After the video on the claimed task it is replaced by a new one starting from 0, and the
        // badge goes away.
        Assert.Contains("Task2/ProgressNum: 0/", host.Screen);
        Assert.DoesNotContain("(OnOpenTask/tanhao)", host.Screen);
        string[] ids = host.Quit()["TaskIDData"].Split('|');
        Assert.Equal(new[] { "2", "5" }, ids.Take(2));
        // Slots 0 and 1 keep their ids; the third is a new draw outside the first three.
        Assert.DoesNotContain(ids[2], new[] { "2", "5", "7" });
    }

    [Fact]
    public void KillsBossesWavesWinsAndGoldMoveTheirTasks()
    {
        // Task 2 (levels won) is done: it stays at 999999 while its mirror, task 4, counts.
        using HostSession host = new HostSession(Save + ";CopyNum=i:2;AttackLevel=i:3400;AttackNumber=i:200;TaskTargetData=s:0|0|999999|0|0|0|0|0");
        host.Send("wait 3");
        host.Send("tap OnPlay");
        host.Send("move 0 1 5");
        host.WaitFor("== WinPanel", 10);
        host.Send("tap OnClose(0)");
        host.WaitFor("== MainPanel", 5);
        host.Send("tap OnOpenCopy");
        host.Send("tap 1/OnOpneGame");
        // Each time the skill panel shows between waves the first skill is taken so the dungeon
        // goes on; the loop gives up after 60 seconds.
        for (int i = 0; i < 60 && !host.Screen.Contains("== WinPanel"); i++)
        {
            if (host.Send("wait 1").Contains("== SkillPanel"))
            {
                host.Send("tap OnClick 1");
                host.Send("tap OnChoiceSkill");
            }
        }
        // 7 + 8 kills, the dungeon boss and its 3 waves, one level won, 300 + 300 gold.
        Assert.Equal("15|1|999999|3|1|3|15|600", host.Quit()["TaskTargetData"]);
    }

    [Fact]
    public void ADayRunningOutDrawsNewTasksWithTheirButtonsOff()
    {
        // After a minute away about 15 s of the day are left; task 1 (one boss) is done.
        using HostSession host = new HostSession(Save + ";Gold=i:1000;TaskIDData=s:0|1|3;TaskTargetData=s:5|999999|0|2|0|0|5|0;TimeTaskCountDownData=f:75;TimeTaskNowData=s:" + Ago(1));
        host.Send("wait 3");
        OpenTasks(host);
        // Before the day ends, the finished task offers its video reward.
        Assert.Contains("[Task1/OnAdsRevenue]", host.Screen);
        host.Send("tap TaskPanel/OnClose");
        host.Send("wait 15");
        // The clock shows the new day from the countdown's next tick.
        OpenTasks(host, 1.5);
        Assert.Contains("TimeTxt: 23:59", host.Screen);
        // Every slot of the new day starts at 0 with its claim button off.
        Assert.Equal(3, host.Screen.Split('\n').Count(l => l.Contains("/ProgressNum: 0/")));
        Assert.Contains("[Task1/OnComplete - off]", host.Screen);
        Assert.DoesNotContain("OnAdsRevenue", host.Screen);
        host.Send("tap Task1/OnComplete");
        // Tapping a claim button that is off pays nothing: gold stays 1000.
        Assert.Contains("GoldNum: 1000", host.Screen);
        Dictionary<string, string> saved = host.Quit();
        Assert.NotEqual("0|1|3", saved["TaskIDData"]);
        // The new day clears every progress slot, task 1's 999999 included.
        Assert.Equal("0|0|0|0|0|0|0|0", saved["TaskTargetData"]);
    }

    [Fact]
    public void OfflineGoldPaysTenAMinuteUpToTheCapAndTwoAndAHalfTimesThatByVideo()
    {
        // Offline gold is 10 a minute: 30 minutes pay 300, the video 2.5 times that (750), 1050 in
        // all; twenty hours would be 12000, so the 5500 cap applies, 13750 by video and 19250 in
        // all.
        foreach ((double minutes, string gold, string video, string total) in new[] { (30.0, "300", "750", "1050"), (20 * 60.0, "5500", "13750", "19250") })
        {
            using HostSession host = new HostSession(Save + ";TimeNowData=s:" + Ago(minutes));
            host.Send("wait 3");
            foreach (string text in new[] { "RevenueGoldText: +" + gold, "AdsRevenueGoldText: " + video, "GoldNum: " + gold })
            {
                Assert.Contains(text, host.Screen);
            }
            host.Send("tap OfflineRevenuePanel/OnAdsRevenue");
            // Taking the video closes the panel and adds the video amount to the base gold already
            // paid.
            Assert.DoesNotContain("== OfflineRevenuePanel", host.Screen);
            Assert.Contains("GoldNum: " + total, host.Screen);
        }
        using HostSession back = new HostSession(Save + ";TimeNowData=s:" + Ago(5));
        back.Send("wait 3");
        // After five minutes away no offline panel shows and no gold is paid.
        Assert.DoesNotContain("== OfflineRevenuePanel", back.Screen);
        Assert.Contains("GoldNum: 0", back.Screen);
    }
}
