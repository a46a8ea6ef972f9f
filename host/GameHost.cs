// The console example that does Unity's part: builds in code what the scene and the Resources
// folder would hold (with the scripts' own components and field values), runs frames of 1/30 s,
// passes on typed touches and prints the screen. It holds no game rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Pathfinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns lines of text into frames and touches, and after every command prints each visible panel
/// plus a one-line world summary. The constructor registers prefab factories under resource paths.
/// Run builds the scene graph, collecting the canvas panels in a list that Print walks, then reads
/// commands until input ends or "quit". Tap finds a live object by the tail of its hierarchy path
/// and fires a button only when the topmost image at the button's position belongs to that button.
/// The build helpers share one running x counter so every UI object gets its own spot, and
/// reflection helpers fill script fields with new objects named after those fields.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Every frame advances by this fixed step, and Frames turns seconds into a count of these
    /// steps.
    /// </summary>
    private const float FrameTime = 1f / 30f;
    /// <summary>
    /// Used to find button target methods, private ones included, and to scan fields in Add. It
    /// covers public and non-public instance members and excludes statics.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    // 盖住整个屏幕的图片的大小（界面物体都排在 x 轴上）
    private static readonly Vector2 FullScreen = new Vector2(1e6f, 1e6f);

    /// <summary>
    /// Holds every panel made by Panel, in creation order. Print walks only these, so an object
    /// placed on the canvas some other way is never printed.
    /// </summary>
    private readonly List<GameObject> screens = new List<GameObject>();
    /// <summary>
    /// Set in BuildCanvas. Obj compares parents against it so panels get no automatic Image, and
    /// Tap starts its TopImage search here.
    /// </summary>
    private Transform canvas;
    /// <summary>
    /// Created in BuildScene and held and released by the move command.
    /// </summary>
    private ETCJoystick joystick;
    /// <summary>
    /// Shared x counter for Obj, raised by 100 for every UI object across the whole build, so no
    /// two UI objects share an x position.
    /// </summary>
    private float nextX;

    public GameHost(string prefsFile, int seed)
    {
        // PlayerPrefs reads and writes go to the given file, and Run saves to it when the input
        // loop ends.
        PlayerPrefs.FilePath = prefsFile;
        // Seeding here lets a given seed reproduce the same random sequence from run to run.
        UnityEngine.Random.InitState(seed);
        // Names layers 8 to 11. The builders below put obstacles, ground and enemies on 8, 9 and
        // 11 by number.
        LayerMask.SetLayerName(8, "Obstacle");
        LayerMask.SetLayerName(9, "Ground");
        LayerMask.SetLayerName(10, "Teammate");
        LayerMask.SetLayerName(11, "Enemy");
        // Factories are registered before Run builds the scene, so resource loads made during the
        // build or the first frames can already be resolved.
        RegisterPrefabs();
    }

    //==================================== 命令 ====================================

    public void Run(TextReader input, TextWriter output)
    {
        // The scene is built once per Run, and the first screen is printed before any input is
        // read.
        BuildScene();
        Print(output);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Splits on spaces and tabs and drops empty entries, so doubled spaces do no harm. A
            // blank line gives no words and is skipped without a print.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                // "quit" leaves the loop without a final print. Both quit and end of input go on
                // to PlayerPrefs.Save.
                break;
            }
            // Print follows every non-blank line, including unknown commands and usage errors.
            Execute(words, output);
            Print(output);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Missing words throw IndexOutOfRangeException and unparsable numbers throw FormatException.
    /// Both are caught here and print the same usage line.
    /// </summary>
    private void Execute(string[] words, TextWriter output)
    {
        try
        {
            switch (words[0])
            {
                case "tap":
                    // N is a 1-based index among the matching objects and defaults to 1. For
                    // example, "tap OnClick 3" picks the third skill button.
                    int n = words.Length > 2 ? int.Parse(words[2]) : 1;
                    // The tap is handed to Engine.Step as a callback together with one frame's
                    // time, so each tap command comes with exactly one Step call.
                    Engine.Step(FrameTime, () => Tap(words[1], n, output));
                    break;
                case "move":
                    // Holds the stick at (X, Y) for SECONDS worth of frames, releases it, then
                    // steps one more frame. For example, "move 0 1 1" holds (0, 1) for 30 frames
                    // and then runs 1 frame released.
                    joystick.Hold(new Vector2(Number(words[1]), Number(words[2])));
                    Frames(Number(words[3]));
                    joystick.Release();
                    Frames(FrameTime);
                    break;
                case "wait":
                    // Only steps frames. For example, "wait 2" runs 60.
                    Frames(Number(words[1]));
                    break;
                default:
                    output.WriteLine("? unknown command: " + words[0]);
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            output.WriteLine("? usage: tap PATH [N] | move X Y SECONDS | wait SECONDS | quit");
        }
        catch (FormatException)
        {
            output.WriteLine("? usage: tap PATH [N] | move X Y SECONDS | wait SECONDS | quit");
        }
    }

    private static float Number(string word)
    {
        // Parses with the invariant culture, so "0.5" reads the same under any locale and "0,5"
        // throws FormatException.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Frames(float seconds)
    {
        // Rounds to the nearest whole frame, with at least one. For 0.5 s, 0.5 / (1/30) = 15
        // frames. For 0.01 s, 0.3 rounds to 0 and is raised to 1.
        int count = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < count; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    private void Tap(string path, int n, TextWriter output)
    {
        // Prefixing "/" to both sides makes the match work on whole name segments. "OnClose"
        // matches ".../SetPanel/OnClose" but not "XOnClose", and "Existence/OnPlay" selects only
        // the button under Existence. Only objects active in the hierarchy count, and their order
        // is Engine.SceneObjects order.
        List<GameObject> matches = Engine.SceneObjects.Where(o => o.activeInHierarchy && ("/" + PathOf(o)).EndsWith("/" + path)).ToList();
        // With fewer than N matches nothing is touched and no handler runs.
        if (matches.Count < n)
        {
            output.WriteLine("? no active " + path);
            return;
        }
        GameObject target = matches[n - 1];
        Button button = target.GetComponent<Button>();
        if (button != null)
        {
            // A non-interactable button is reported and not pressed, whether or not it is covered.
            if (!button.interactable)
            {
                output.WriteLine("? " + path + " is off");
                return;
            }
            // 触摸交给它下面最上层的图片，再交给那张图片或其父物体上的按钮
            Image top = TopImage(canvas, target.transform.position, null);
            Transform hit = top.transform;
            // Walks up from the top image to the nearest object that carries a Button, so an image
            // that is a child of a button resolves to that button.
            while (hit.GetComponent<Button>() == null && hit.parent != null)
            {
                hit = hit.parent;
            }
            // If that button is not the tapped one, or the walk reached a root without finding a
            // Button, the tap is reported as covered, naming the covering image, and nothing
            // fires.
            if (hit != target.transform)
            {
                output.WriteLine("? " + path + " is covered by " + top.name);
                return;
            }
            // Runs the onClick listeners, including those Btn bound with their stored arguments.
            button.onClick.Invoke();
            return;
        }
        // An object without a Button gets OnPointerDown on each of its IPointerDownHandler
        // components, each call with a new PointerEventData.
        IPointerDownHandler[] handlers = target.GetComponents<IPointerDownHandler>();
        if (handlers.Length == 0)
        {
            // With no handlers only the message prints, and the loop below does nothing.
            output.WriteLine("? " + path + " takes no touch");
        }
        foreach (IPointerDownHandler handler in handlers)
        {
            handler.OnPointerDown(new PointerEventData());
        }
    }

    // 后画的图片盖住先画的；射线过滤器（引导的洞）在物体及其父物体上让触摸穿过
    private static Image TopImage(Transform t, Vector2 point, Image top)
    {
        // An object switched off hides its whole subtree, so the best image found so far is
        // returned unchanged.
        if (!t.gameObject.activeSelf)
        {
            return top;
        }
        Image image = t.GetComponent<Image>();
        // An image counts only if it is enabled, is a raycast target and its rect contains the
        // point. LeveEffect, for example, has raycastTarget turned off and never counts.
        bool valid = image != null && image.enabled && image.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint(t as RectTransform, point, null);
        // Every enabled ICanvasRaycastFilter on the object and on each of its ancestors must then
        // accept the point. One refusal drops the image, and disabled filters are ignored.
        for (Transform p = t; valid && p != null; p = p.parent)
        {
            valid = p.GetComponents<ICanvasRaycastFilter>().All(f => !((Behaviour)f).enabled || f.IsRaycastLocationValid(point, null));
        }
        if (valid)
        {
            top = image;
        }
        // The search goes depth-first in child order, and each valid image replaces the earlier
        // best, so children beat their parent and later siblings beat earlier ones. The result is
        // null when nothing qualifies.
        foreach (Transform child in t)
        {
            top = TopImage(child, point, top);
        }
        return top;
    }

    private static string PathOf(GameObject go)
    {
        // Prepends each ancestor name, giving "Canvas/MainPanel/OnPlay". A scene root yields just
        // its own name.
        Transform t = go.transform;
        string path = go.name;
        while (t.parent != null)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }

    //==================================== 屏幕 ====================================

    private void Print(TextWriter output)
    {
        // Panels print in creation order. Destroyed panels and panels inactive in the hierarchy
        // are skipped, including those under an inactive ancestor.
        foreach (GameObject screen in screens)
        {
            if (screen == null || !screen.activeInHierarchy)
            {
                continue;
            }
            output.WriteLine("== " + screen.name);
            List<string> lines = new List<string>();
            // Paths start at the panel's children, so each line reads relative to the panel named
            // in the "==" header.
            foreach (Transform child in screen.transform)
            {
                Describe(child, child.name, lines);
            }
            // Runs of identical consecutive lines are folded. Three "[OnClick]" lines followed by
            // "Tips: x" print as "[OnClick] x3" and then the Tips line. Repeats that are not
            // adjacent stay separate.
            for (int i = 0; i < lines.Count; i++)
            {
                int same = 1;
                while (i + same < lines.Count && lines[i + same] == lines[i])
                {
                    same++;
                }
                output.WriteLine(same > 1 ? lines[i] + " x" + same : lines[i]);
                // Skips the rest of the run, and the loop's i++ then lands on the first different
                // line.
                i += same - 1;
            }
        }
        // The world line prints even when no panel is visible. The flush makes the output appear
        // before the next input line is read.
        output.WriteLine(World());
        output.Flush();
    }

    private static void Describe(Transform t, string path, List<string> lines)
    {
        // Checks only activeSelf, because Print already checked the panel's place in the hierarchy
        // and each recursive call checks its own object.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Button button = t.GetComponent<Button>();
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        // A Button wins over Text and Image on the same object. Its line adds the image's sprite
        // name when there is one, plus "- off" when it is not interactable, e.g.
        // "[CopyReward/Card_1/OnFlop(1) - off]".
        if (button != null)
        {
            string sprite = image != null && image.sprite != null ? " " + image.sprite.name : "";
            lines.Add("[" + path + sprite + (button.interactable ? "]" : " - off]"));
        }
        else if (text != null)
        {
            lines.Add(path + ": " + text.text);
        }
        else if (image != null)
        {
            // Plain images print in parentheses with their sprite name when one is set, e.g.
            // "(Introduce)".
            lines.Add("(" + path + (image.sprite != null ? " " + image.sprite.name : "") + ")");
        }
        // Children are listed even when their parent prints nothing, so containers such as
        // Progress still show their contents.
        foreach (Transform child in t)
        {
            Describe(child, path + "/" + child.name, lines);
        }
    }

    private static string World()
    {
        BattleController battle = BattleController._instance;
        // Until the static instance is set, the summary is only "world: loading".
        if (battle == null)
        {
            return "world: loading";
        }
        StringBuilder s = new StringBuilder("world: level ");
        s.Append(battle.LevelObj != null ? battle.LevelObj.name : "-");
        s.Append(" type ").Append(BattleController.LevelType);
        // The flags are checked in order, so a battle flagged as both failed and won reads "fail".
        s.Append(battle.IsFail ? " fail" : battle.IsWin ? " win" : battle.IsPlay ? " playing" : " idle");
        GameObject player = battle.m_Player;
        if (player != null)
        {
            PlayerController pc = player.GetComponent<PlayerController>();
            Vector3 p = player.transform.position;
            // Reads the PlayerController and Health that BuildPlayer puts on the player object.
            s.Append(" | player lv ").Append(pc.Level).Append(" hp ").Append(player.GetComponent<Health>().Hp);
            s.Append(" weapon ").Append(pc.ArmsType).Append(" speed ").Append(pc.moveSpeed);
            s.Append(string.Format(CultureInfo.InvariantCulture, " pos ({0:F1}, {1:F1}, {2:F1})", p.x, p.y, p.z));
        }
        else
        {
            s.Append(" | player none");
        }
        // Null entries are dropped before counting, and the same holds for teammates below.
        List<GameObject> enemies = battle.EnemyList.Where(e => e != null).ToList();
        s.Append(" | enemies ").Append(enemies.Count);
        if (enemies.Count > 0 && player != null)
        {
            // The nearest value is the smallest 3D straight-line distance from any enemy to the
            // player.
            float nearest = enemies.Min(e => Vector3.Distance(e.transform.position, player.transform.position));
            s.Append(" nearest ").Append(nearest.ToString("F1", CultureInfo.InvariantCulture));
            // Only the first enemy carrying MasterBoss is reported, and only its x and z.
            MasterBoss boss = enemies.Select(e => e.GetComponent<MasterBoss>()).FirstOrDefault(b => b != null);
            if (boss != null)
            {
                Vector3 b = boss.transform.position;
                s.Append(" boss hp ").Append(boss.GetComponent<Health>().Hp);
                s.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:F1}, {1:F1})", b.x, b.z));
            }
        }
        List<GameObject> team = battle.TeammateList.Where(t => t != null).ToList();
        s.Append(" | teammates ").Append(team.Count);
        if (team.Count > 0)
        {
            // Each teammate reads as level, then "/w" and weapon type, e.g. "2/w1". Every listed
            // object must carry a Teammate component.
            s.Append(" [").Append(string.Join(",", team.Select(t => t.GetComponent<Teammate>().Level + "/w" + t.GetComponent<Teammate>().ArmsType))).Append("]");
        }
        return s.ToString();
    }

    //==================================== 场景 ====================================

    private void BuildScene()
    {
        // Each root starts inactive from Root, gets its components and field values, and is
        // activated only afterwards, so work a component does on activation sees the filled
        // fields.
        GameObject camera = Root("Main Camera", false);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraShareScript share = Add<CameraShareScript>(camera);
        share.pos = Child("pos", camera.transform).transform;
        share.Dir_0 = new Vector3(0, -12, 10);
        share.Dir_1 = new Vector3(0, -12, 10);
        share.Dir_2 = new Vector3(0, -16, 14);
        share.Dir_3 = new Vector3(0, -4, -8);
        // Dir starts out equal to Dir_0.
        share.Dir = share.Dir_0;
        share.RotXStart = 50;
        share.RotX = 55;
        share.RotXWin = 20;
        camera.SetActive(true);

        // The canvas is built before the BattleController, whose Login field needs LoginPanel to
        // exist already.
        BuildCanvas();

        GameObject audio = Root("AudioManager", false);
        AudioManager audioManager = Add<AudioManager>(audio);
        // Every public AudioSource field gets its own child object named after the field.
        foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            field.SetValue(audioManager, Child(field.Name, audio.transform).AddComponent<AudioSource>());
        }
        audio.SetActive(true);

        GameObject stick = Root("moveJoystick", false);
        // Kept in a field so Execute can hold and release it.
        joystick = stick.AddComponent<ETCJoystick>();
        stick.SetActive(true);

        GameObject astar = Root("AstarPath", false);
        astar.AddComponent<AstarPath>();
        astar.SetActive(true);

        GameObject generate = Root("GeneratePos", false);
        Add<GeneratePos>(generate);
        generate.SetActive(true);

        // Built last, after the camera, canvas, audio, joystick, pathfinding and spawn objects are
        // all active.
        GameObject battle = Root("BattleController", false);
        // Find on "LoginPanel" depends on BuildCanvas creating a panel with exactly that name
        // directly under the canvas.
        Add<BattleController>(battle).Login = canvas.Find("LoginPanel").gameObject;
        battle.SetActive(true);
    }

    private void BuildCanvas()
    {
        GameObject root = Root("Canvas", true);
        root.tag = "UICanvas";
        canvas = root.transform;
        root.AddComponent<Canvas>();
        // Add also gives UIManger's null public list and array fields empty instances.
        UIManger ui = Add<UIManger>(root);

        // Panel creation order here is print order. LoginPanel, About and Main start active, and
        // the other panels start hidden.
        ui.LoginPanel = Panel("LoginPanel", true);
        Txt("Loading", ui.LoginPanel.transform).text = "Loading...";
        ui.MainPanel = BuildMainPanel();
        ui.PlayTipsPanel = Panel("PlayTipsPanel", false);
        Add<PlayTipsPanel>(ui.PlayTipsPanel);
        Txt("Tips", ui.PlayTipsPanel.transform).text = "Move with the joystick";
        ui.WinPanel = BuildWinPanel();
        ui.FailWinPanel = BuildFailPanel();
        ui.SkillPanel = BuildSkillPanel();
        ui.ExistencePanel = BuildExistencePanel();
        ui.RewardLevelPanel = Panel("RewardLevelPanel", false);
        // Fill creates, by field name, any Text, Image, GameObject or Transform field the script
        // still lacks after the explicit setup.
        Fill(Add<RewardLevelPanel>(ui.RewardLevelPanel));
        ui.BattlePanel = Panel("BattlePanel", false);
        BattlePanel battlePanel = Add<BattlePanel>(ui.BattlePanel);
        Btn(ui.BattlePanel.transform, battlePanel, "OnReturn");
        Fill(battlePanel);
        ui.BossPanel = Panel("BossPanel", false);
        BossPanel bossPanel = Add<BossPanel>(ui.BossPanel);
        Btn(ui.BossPanel.transform, bossPanel, "OnReturn");
        // Progress is created inactive, so the fill image and number under it stay hidden until it
        // is shown.
        bossPanel.Progress = Obj("Progress", ui.BossPanel.transform, false);
        bossPanel.imgFillAmount = Img("imgFillAmount", bossPanel.Progress.transform);
        bossPanel.ProgressNum = Txt("ProgressNum", bossPanel.Progress.transform);
        Fill(bossPanel);
        ui.SetPanel = Panel("SetPanel", false);
        SetPanel setPanel = Add<SetPanel>(ui.SetPanel);
        // Button names are the target method names, so their spellings must match SetPanel's
        // methods exactly, "OnSonnd" included.
        Btn(ui.SetPanel.transform, setPanel, "OnSonnd");
        Btn(ui.SetPanel.transform, setPanel, "OnShock");
        Btn(ui.SetPanel.transform, setPanel, "OnClose");
        // With a null target these buttons exist and are assigned to fields but have no listener,
        // so tapping them does nothing.
        setPanel.Evaluate = Btn(ui.SetPanel.transform, null, "Evaluate");
        setPanel.MoreGame = Btn(ui.SetPanel.transform, null, "MoreGame");
        Fill(setPanel);
        // CopyPanel must be built before the guide panel, which looks up "1/OnOpneGame" inside it.
        ui.CopyPanel = BuildCopyPanel();
        ui.NoviceGuidePanel = BuildGuidePanel(ui);
        ui.OfflineRevenuePanel = Panel("OfflineRevenuePanel", false);
        OfflineRevenue offline = Add<OfflineRevenue>(ui.OfflineRevenuePanel);
        Btn(ui.OfflineRevenuePanel.transform, offline, "OnClose");
        Btn(ui.OfflineRevenuePanel.transform, offline, "OnAdsRevenue");
        Fill(offline);
        ui.TaskPanel = BuildTaskPanel();
        ui.Gif = Panel("Gif", false);

        // As a direct canvas child, About gets no automatic Image from Obj, so an Image and a
        // listener-less Button are added here.
        GameObject about = Panel("About", true);
        about.AddComponent<Image>();
        about.AddComponent<Button>();
        Add<AboutCo>(about)._verText = Txt("_verText", about.transform);
        GameObject main = Panel("Main", true);
        Main mainScript = Add<Main>(main);
        Btn(main.transform, mainScript, "showChaping");
        Btn(main.transform, mainScript, "showVideo");
        Btn(main.transform, mainScript, "showBanner");
        // The canvas is activated only after every panel exists.
        root.SetActive(true);
    }

    private GameObject BuildMainPanel()
    {
        GameObject panel = Panel("MainPanel", false);
        Transform t = panel.transform;
        // Unlike other panels, the MainPanel object itself carries an Image and a Button. Its
        // 80×80 rect sits at its own x, away from its children.
        panel.AddComponent<Image>();
        panel.AddComponent<Button>();
        UIMainPanel main = Add<UIMainPanel>(panel);
        // 章节进度：'0' 普通关，'1' 奖励关，'2' Boss关，按关卡顺序
        main.LevelDisplay = new List<string> { "00102", "000102", "000102", "000102", "000102", "000102", "000102" };
        // The seven chapter strings above describe 5 + 6×6 = 41 levels, which matches BuildLevel's
        // chapter rule and its switch to existence levels from 42 on.
        main.TeammateBut = Btn(t, main, "OnAddTeammate");
        main.AttackBut = Btn(t, main, "OnAddAttack");
        main.HpBut = Btn(t, main, "OnAddHp");
        // The ad variant of the teammate button starts hidden.
        main.TeammateAds = Btn(t, main, "OnAddTeammateAds").gameObject;
        main.TeammateAds.SetActive(false);
        main.CopyBut = Btn(t, main, "OnOpenCopy");
        Btn(t, main, "OnVideo");
        Btn(t, main, "OnSet");
        // tanhao is an inactive marker placed under the OnOpenTask button, so when shown it prints
        // inside that button's subtree.
        main.tanhao = Obj("tanhao", Btn(t, main, "OnOpenTask").transform, false);
        Btn(t, main, "OnInternalPurchase");
        main.Play = Btn(t, main, "OnPlay").gameObject;
        main.Existence = Obj("Existence", t, false);
        main.ExistenceLevel = Txt("ExistenceLevel", main.Existence.transform);
        // A second OnPlay button under Existence. When both are active, "tap OnPlay" matches both,
        // so "Existence/OnPlay" or an index picks one.
        main.ExistencePlay = Btn(main.Existence.transform, main, "OnPlay").gameObject;
        main.ExistencePlay.SetActive(false);
        main.LevelDisplayObj = Obj("LevelDisplayObj", t, true);
        main.NoviceGuideObj = Obj("NoviceGuideObj", main.LevelDisplayObj.transform, false);
        main.NoviceGuideObj_1 = Obj("NoviceGuideObj_1", main.LevelDisplayObj.transform, false);
        // Five level displays for the first chapter and six for the later ones, each with hidden
        // Reward and Boss icons.
        main.NoviceGuide = LevelDisplays(main.NoviceGuideObj.transform, 5);
        main.NoviceGuide_1 = LevelDisplays(main.NoviceGuideObj_1.transform, 6);
        // Fill runs after the explicit assignments, so only fields still null, such as LeveEffect,
        // are created here. The next line depends on that.
        Fill(main);
        // 升级特效停在按钮上，不挡触摸
        main.LeveEffect.GetComponent<Image>().raycastTarget = false;
        return panel;
    }

    private List<GameObject> LevelDisplays(Transform parent, int count)
    {
        // Displays are named Level0 up to Level(count-1), and each Icon list holds Reward first,
        // then Boss.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = Obj("Level" + i, parent, true);
            LevelDisplay display = Add<LevelDisplay>(go);
            display.Icon = new List<GameObject> { Obj("Reward", go.transform, false), Obj("Boss", go.transform, false) };
            list.Add(go);
        }
        return list;
    }

    private GameObject BuildWinPanel()
    {
        GameObject panel = Panel("WinPanel", false);
        Transform t = panel.transform;
        UIWinPanel win = Add<UIWinPanel>(panel);
        Btn(t, win, "OnVideo");
        // The button is named "OnClose(0)" and passes 0 to OnClose.
        Btn(t, win, "OnClose", 0);
        win.CopyWin = Obj("CopyWin", t, false);
        win.UnlockListIcon = new List<Image>();
        for (int i = 0; i < 3; i++)
        {
            win.UnlockListIcon.Add(Img("Icon" + i, win.CopyWin.transform));
        }
        // CopyReward is then stretched to FullScreen. While it is active, its image lies over
        // everything visited before it in TopImage's walk, so only its own later children stay
        // tappable.
        win.CopyReward = Obj("CopyReward", t, false);
        ((RectTransform)win.CopyReward.transform).sizeDelta = FullScreen;
        CopyReward flop = Add<CopyReward>(win.CopyReward);
        Transform ft = win.CopyReward.transform;
        Button[] cards = new Button[3];
        GameObject[] flops = new GameObject[3];
        GameObject[] ads = new GameObject[3];
        // Cards are numbered 1 to 3 to match CopyReward's field names. Each holder has an
        // OnFlop(i) button that starts non-interactable, and there is also a hidden Flop_i object,
        // gold texts and a hidden OnAdsReward(i) button.
        for (int i = 1; i <= 3; i++)
        {
            GameObject holder = Obj("Card_" + i, ft, true);
            cards[i - 1] = Btn(holder.transform, flop, "OnFlop", i);
            cards[i - 1].interactable = false;
            flops[i - 1] = Obj("Flop_" + i, ft, false);
            // Field names built from i must exist on CopyReward, e.g. FlopGoldNumber_2. A missing
            // name makes GetField return null.
            typeof(CopyReward).GetField("FlopGoldNumber_" + i).SetValue(flop, Txt("FlopGoldNumber_" + i, flops[i - 1].transform));
            typeof(CopyReward).GetField("CardGoldNumber_" + i).SetValue(flop, Txt("CardGoldNumber_" + i, holder.transform));
            ads[i - 1] = Btn(ft, flop, "OnAdsReward", i).gameObject;
            ads[i - 1].SetActive(false);
        }
        flop.Card_1 = cards[0];
        flop.Card_2 = cards[1];
        flop.Card_3 = cards[2];
        flop.Flop_1 = flops[0];
        flop.Flop_2 = flops[1];
        flop.Flop_3 = flops[2];
        flop.Ads_1 = ads[0];
        flop.Ads_2 = ads[1];
        flop.Ads_3 = ads[2];
        // The close button calls UIWinPanel's OnCopyReward, not a method on CopyReward.
        flop.BtnClose = Btn(ft, win, "OnCopyReward").gameObject;
        Fill(win);
        return panel;
    }

    private GameObject BuildFailPanel()
    {
        GameObject panel = Panel("FailWinPanel", false);
        FailWinPanel fail = Add<FailWinPanel>(panel);
        Btn(panel.transform, fail, "OnVideo");
        Btn(panel.transform, fail, "OnClose", 0);
        Transform positions = Obj("FailEffectPos", panel.transform, true).transform;
        fail.FailEffectPos = new List<Transform>();
        // Eleven empty position markers, Pos0 to Pos10, all under FailEffectPos.
        for (int i = 0; i < 11; i++)
        {
            fail.FailEffectPos.Add(Obj("Pos" + i, positions, true).transform);
        }
        Fill(fail);
        return panel;
    }

    private GameObject BuildSkillPanel()
    {
        GameObject panel = Panel("SkillPanel", false);
        SkillPanel skill = Add<SkillPanel>(panel);
        skill.Introduce = Img("Introduce", panel.transform);
        skill.Introduce.gameObject.SetActive(false);
        // Introduce and OnChoice both start hidden, and each SkillBut receives these same two
        // objects.
        skill.OnChoice = Btn(panel.transform, skill, "OnChoiceSkill").gameObject;
        skill.OnChoice.SetActive(false);
        skill.OnRefresh = Btn(panel.transform, skill, "RefreshSkill").gameObject;
        skill.SkillBut = new List<Button>();
        for (int i = 0; i < 3; i++)
        {
            // All three objects share the name "OnClick", so a tap needs N, e.g. "tap OnClick 2"
            // for the second.
            GameObject go = Obj("OnClick", panel.transform, true);
            Button button = go.AddComponent<Button>();
            SkillBut but = Add<SkillBut>(go);
            but.Introduce = skill.Introduce;
            but.OnChoice = skill.OnChoice;
            // Each skill button has a hidden Mark image.
            Img("Mark", go.transform).gameObject.SetActive(false);
            // Wired directly rather than through Btn, so the object keeps the name OnClick and
            // calls its own SkillBut.
            button.onClick.AddListener(but.OnClick);
            skill.SkillBut.Add(button);
        }
        return panel;
    }

    private GameObject BuildExistencePanel()
    {
        GameObject panel = Panel("ExistencePanel", false);
        ExistencePanel existence = Add<ExistencePanel>(panel);
        Btn(panel.transform, existence, "OnSuspend");
        // The pause-menu buttons sit under SuspendBg, which starts hidden. Tap ignores inactive
        // objects, so they cannot be pressed until SuspendBg is shown.
        existence.SuspendBg = Obj("SuspendBg", panel.transform, false);
        Transform bg = existence.SuspendBg.transform;
        Btn(bg, existence, "OnOpen");
        Btn(bg, existence, "OnSonnd");
        Btn(bg, existence, "OnShock");
        Btn(bg, existence, "OnReturn");
        // The sound and vibration on/off markers all start hidden.
        existence.SonndON = Obj("SonndON", bg, false);
        existence.SonndOFF = Obj("SonndOFF", bg, false);
        existence.ShockON = Obj("ShockON", bg, false);
        existence.ShockOFF = Obj("ShockOFF", bg, false);
        existence.Progress = Obj("Progress", panel.transform, false);
        existence.CopyimgFillAmount = Img("CopyimgFillAmount", existence.Progress.transform);
        existence.ProgressNum = Txt("ProgressNum", existence.Progress.transform);
        Fill(existence);
        return panel;
    }

    private GameObject BuildCopyPanel()
    {
        GameObject panel = Panel("CopyPanel", false);
        CopyPanel copy = Add<CopyPanel>(panel);
        Btn(panel.transform, copy, "OnClose");
        // Five entries named "1" to "5". Each has an OnOpneGame button and hidden Cleared, Current
        // and Locked state objects, in that order.
        for (int i = 1; i <= 5; i++)
        {
            GameObject go = Obj(i.ToString(), panel.transform, true);
            CopyOpen open = Add<CopyOpen>(go);
            Button play = Btn(go.transform, open, "OnOpneGame");
            open.State = new List<GameObject> { Obj("Cleared", go.transform, false), Obj("Current", go.transform, false), Obj("Locked", go.transform, false) };
            // Fill creates the remaining fields, including the Mesh that the next lines move.
            Fill(open);
            // 未解锁副本的遮罩盖在进入按钮上
            open.Mesh.transform.position = play.transform.position;
        }
        Fill(copy);
        return panel;
    }

    private GameObject BuildGuidePanel(UIManger ui)
    {
        GameObject panel = Panel("NoviceGuidePanel", false);
        // The guide's Image uses the material loaded from Material/Guide.
        panel.AddComponent<Image>().material = Resources.Load<Material>("Material/Guide");
        ((RectTransform)panel.transform).sizeDelta = FullScreen;
        RectGuidanceController guide = Add<RectGuidanceController>(panel);
        // The four targets are found by name, and OnAddAttack is both the second and the fourth.
        // Renaming any of these buttons makes Find return null.
        Transform main = ui.MainPanel.transform;
        guide.target_1 = new RectTransform[]
        {
            (RectTransform)main.Find("OnAddTeammate"),
            (RectTransform)main.Find("OnAddAttack"),
            (RectTransform)ui.CopyPanel.transform.Find("1/OnOpneGame"),
            (RectTransform)main.Find("OnAddAttack")
        };
        // TipsTxt is a Text object with no Image, so it never blocks a tap.
        guide.TipsTxt = Txt("TipsTxt", panel.transform).gameObject;
        guide.EffeectPos = Obj("EffeectPos", panel.transform, true).transform;
        return panel;
    }

    private GameObject BuildTaskPanel()
    {
        GameObject panel = Panel("TaskPanel", false);
        TaskPanel task = Add<TaskPanel>(panel);
        Btn(panel.transform, task, "OnClose");
        task.TaskObjList = new List<TaskObj>();
        // Three task rows, Task0 to Task2. Each has a Complete button that starts disabled and a
        // hidden ad button, and the row is filled before the panel itself.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Obj("Task" + i, panel.transform, true);
            TaskObj obj = Add<TaskObj>(go);
            obj.Complete = Btn(go.transform, obj, "OnComplete");
            obj.Complete.interactable = false;
            obj.Ads = Btn(go.transform, obj, "OnAdsRevenue").gameObject;
            obj.Ads.SetActive(false);
            Fill(obj);
            task.TaskObjList.Add(obj);
        }
        Fill(task);
        return panel;
    }

    //==================================== 预制体 ====================================

    private void RegisterPrefabs()
    {
        // Each resource path is paired with a factory. Note the space in "Player _1" and "Player
        // _2".
        Resources.Register("Player", BuildPlayer);
        // Only "Player _1" gets the Join trigger that lets it be recruited.
        Resources.Register("Player _1", () => BuildTeammate("Player _1", true));
        Resources.Register("Player _2", () => BuildTeammate("Player _2", false));
        Resources.Register("Pos", () => new GameObject("Pos"));
        // Level/Pos differs from plain Pos by a trigger sphere of radius 0.5 and a PosTesting
        // component.
        Resources.Register("Level/Pos", () =>
        {
            GameObject go = new GameObject("Pos");
            Sphere(go, 0.5f, true);
            go.AddComponent<PosTesting>();
            return go;
        });
        for (int n = 1; n <= 44; n++)
        {
            // Copying n matters: every lambda would otherwise capture the one for-loop variable
            // and see 45 after the loop. The same holds for copy below.
            int level = n;
            Resources.Register("Level/" + n, () => BuildLevel(level));
        }
        for (int n = 1; n <= 5; n++)
        {
            int copy = n;
            // The five copies are existence levels of type 1, named "1" to "5".
            Resources.Register("Level/Copy/" + n, () => BuildExistence(copy.ToString(), 1));
        }
        // Three enemy kinds, each with group 0 and seek value 100.
        Resources.Register("Enemy/Existence/Enemy1_1", () => BuildEnemy("Enemy1_1", 1, 0, 100));
        Resources.Register("Enemy/Existence/Enemy2_1", () => BuildEnemy("Enemy2_1", 2, 0, 100));
        Resources.Register("Enemy/Existence/Enemy3_1", () => BuildEnemy("Enemy3_1", 3, 0, 100));
        Resources.Register("Enemy/Master/MasterBoss", BuildBoss);
        Resources.Register("Enemy/Boss/MasterBossSkill", BuildBossSkill);
        Resources.Register("Bullet/Bullet", () =>
        {
            GameObject go = new GameObject("Bullet");
            go.tag = "Bullet";
            Sphere(go, 0.15f, true);
            go.AddComponent<BulletController>();
            return go;
        });
        Resources.Register("Missile/Missile", BuildMissile);
        Resources.Register("Audio/AttackAudio", () =>
        {
            GameObject go = new GameObject("AttackAudio");
            AttackAudio audio = go.AddComponent<AttackAudio>();
            // Every public AudioSource field gets a child object named after it, as with
            // AudioManager.
            foreach (FieldInfo field in typeof(AttackAudio).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
            {
                field.SetValue(audio, Child(field.Name, go.transform).AddComponent<AudioSource>());
            }
            return go;
        });
        Resources.Register("UI/CriticalHit", () => new GameObject("CriticalHit").AddComponent<CriticalHit>().gameObject);
        Resources.Register("UI/JoinTips", () => new GameObject("JoinTips").AddComponent<JoinTips>().gameObject);
        // FailEffect goes through Obj with a null parent. Since null is not the canvas, it gets an
        // Image, and it also advances nextX.
        Resources.Register("UI/FailEffect", () => Obj("FailEffect", null, true));
        Resources.Register("Effect/Nova", () => new GameObject("Nova"));
        Resources.Register("Turret/Turret", BuildTurret);
        Resources.Register("Skill/ButClick/UAV", () =>
        {
            GameObject go = new GameObject("UAV");
            go.AddComponent<Rigidbody>();
            go.AddComponent<UAVSkill>().Dor = Child("Dor", go.transform).transform;
            return go;
        });
        Resources.Register("Skill/ButClick/Mine", () =>
        {
            GameObject go = new GameObject("Mine");
            GameObject mine = Child("MineSkill", go.transform);
            Sphere(mine, 1, true);
            mine.AddComponent<MineSkill>().MineBlastEffect = Blast("MineBlastEffect", go.transform);
            return go;
        });
        Resources.Register("Skill/ButClick/AntitankGrenade", () =>
        {
            GameObject go = new GameObject("AntitankGrenade");
            GameObject grenade = Child("Grenade", go.transform);
            Sphere(grenade, 0.3f, true);
            AntitankGrenadeSkill skill = grenade.AddComponent<AntitankGrenadeSkill>();
            skill.ParentObj = go.transform;
            skill.mesh = grenade.AddComponent<MeshRenderer>();
            skill.Effetc = Child("Effetc", grenade.transform, false);
            skill.AntitankGrenadeEffect = Blast("AntitankGrenadeEffect", go.transform);
            return go;
        });
    }

    private GameObject BuildPlayer()
    {
        // Uses tag Player and layer 0, and starts at height 2.7, the same as PlayerPos.
        GameObject go = Body("Player", "Player", 0);
        go.transform.position = new Vector3(0, 2.7f, 0);
        go.AddComponent<Health>().type = 1;
        PlayerController pc = go.AddComponent<PlayerController>();
        pc.animator = go.GetComponent<Animator>();
        pc.moveSpeed = 5;
        pc.Pos = Child("Pos", go.transform).transform;
        // The muzzle Dor sits 0.6 up and 0.6 forward, the same offset used for teammates and
        // enemies.
        pc.Dor = Child("Dor", go.transform, new Vector3(0, 0.6f, 0.6f)).transform;
        pc.Mat = Skin("Mat", go.transform);
        // Clothes0–1 and Arms0–4 start hidden.
        pc.Clothes = Children("Clothes", 2, go.transform);
        pc.ArmsObj = Children("Arms", 5, go.transform);
        pc.EffectWin = Child("EffectWin", go.transform, false);
        pc.MERGEEffect = Child("MERGEEffect", go.transform, false);
        pc.LevelEffect = Child("LevelEffect", go.transform, false);
        pc.CycloneEffect = Child("CycloneEffect", go.transform, false);
        // The Cyclone trigger of radius 4 sits under CycloneEffect, which starts inactive.
        GameObject cyclone = Child("Cyclone", pc.CycloneEffect.transform);
        Sphere(cyclone, 4, true);
        cyclone.AddComponent<CycloneSkill>().Effect = cyclone.AddComponent<ParticleSystem>();
        pc.FrozenEffect = Explosion("FrozenEffect", go.transform);
        pc.FlameEffect = Explosion("FlameEffect", go.transform);
        // Adds the shared AttackPistol events to the player's animator.
        AttackEvents(pc.animator);
        return go;
    }

    private GameObject BuildTeammate(string name, bool recruit)
    {
        GameObject go = Body(name, "Untagged", 0);
        CharacterController hero = go.GetComponent<CharacterController>();
        // The CharacterController is disabled while an AIPath with max speed 6 is added. The
        // Teammate still holds the controller as hero.
        hero.enabled = false;
        go.AddComponent<Health>().type = 2;
        go.AddComponent<AIPath>().maxSpeed = 6;
        go.AddComponent<AIDestinationSetter>();
        Teammate teammate = go.AddComponent<Teammate>();
        teammate.hero = hero;
        teammate.animator = go.GetComponent<Animator>();
        teammate.speed = 1;
        teammate.Dor = Child("Dor", go.transform, new Vector3(0, 0.6f, 0.6f)).transform;
        teammate.Mat = Skin("Mat", go.transform);
        teammate.Clothes = Children("Clothes", 2, go.transform);
        teammate.ArmsObj = Children("Arms", 5, go.transform);
        teammate.LevelEffect = Child("LevelEffect", go.transform, false);
        teammate.SynthesisEffect = Child("SynthesisEffect", go.transform, false);
        teammate.DathEffect = Child("DathEffect", go.transform, false);
        teammate.FrozenEffect = Explosion("FrozenEffect", go.transform);
        teammate.FlameEffect = Explosion("FlameEffect", go.transform);
        AttackEvents(teammate.animator);
        // Only recruitable teammates get a Join trigger of radius 1.5, whose TeammateCollider
        // shares the teammate's Mat.
        if (recruit)
        {
            GameObject join = Child("Join", go.transform);
            Sphere(join, 1.5f, true);
            TeammateCollider collider = join.AddComponent<TeammateCollider>();
            collider.Team = teammate;
            collider.Effect = Child("Effect", join.transform);
            collider.Mat = teammate.Mat;
        }
        return go;
    }

    private GameObject BuildEnemy(string name, int type, int group, float seek)
    {
        GameObject go = Body(name, "Enemy", 11);
        Health health = go.AddComponent<Health>();
        health.type = 3;
        health.EnemyType = type;
        health.BeHitEfect = Child("BeHit", go.transform).AddComponent<ParticleSystem>();
        // Type 2 enemies are slower, with max speed 2.5 against 3 for the others.
        go.AddComponent<AIPath>().maxSpeed = type == 2 ? 2.5f : 3;
        go.AddComponent<AIDestinationSetter>();
        EnemyMelee enemy = go.AddComponent<EnemyMelee>();
        enemy.Type = type;
        enemy.EnemyGroup = group;
        enemy.SeekNumber = seek;
        // Type 3 enemies get AttackNumber 6, and all others get 1.8.
        enemy.AttackNumber = type == 3 ? 6 : 1.8f;
        enemy.animator = go.GetComponent<Animator>();
        enemy.Dor = Child("Dor", go.transform, new Vector3(0, 0.6f, 0.6f)).transform;
        enemy.Mat = Skin("Mat", go.transform);
        // Two events on EnemyState: state 2 calls EnemyAttack with value 1, and state 4 calls
        // AttackPistol with value 0.
        enemy.animator.AddEvent("EnemyState", 2, "EnemyAttack", 1);
        enemy.animator.AddEvent("EnemyState", 4, "AttackPistol", 0);
        return go;
    }

    private GameObject BuildBoss()
    {
        // The boss has no CharacterController. It uses a solid sphere of radius 1.5 centered 1
        // above the pivot, with the same tag and layer as other enemies.
        GameObject go = new GameObject("MasterBoss");
        go.tag = "Enemy";
        go.layer = 11;
        Sphere(go, 1.5f, false).center = new Vector3(0, 1, 0);
        Animator animator = go.AddComponent<Animator>();
        animator.AddEvent("BossState", 2, "AttackSkill", 3);
        go.AddComponent<Health>().type = 5;
        MasterBoss boss = go.AddComponent<MasterBoss>();
        boss.animator = animator;
        boss.mat = Resources.Load<Material>("Material/BossMat");
        boss.Mat = Skin("Mat", go.transform);
        boss.FazhangMat = Skin("FazhangMat", go.transform);
        boss.MaoziMat = Skin("MaoziMat", go.transform);
        return go;
    }

    private GameObject BuildBossSkill()
    {
        // The ring is flattened to 1% height and carries a trigger sphere of radius 0.5 plus a
        // MasterMissile. BlastEffect starts hidden.
        GameObject go = new GameObject("MasterBossSkill");
        MasterBossSkill skill = go.AddComponent<MasterBossSkill>();
        GameObject ring = Child("InnerRing", go.transform);
        ring.transform.localScale = new Vector3(1, 0.01f, 1);
        Sphere(ring, 0.5f, true);
        ring.AddComponent<MasterMissile>();
        skill.InnerRing = ring.transform;
        skill.BlastEffect = Child("BlastEffect", go.transform, false);
        return go;
    }

    private GameObject BuildMissile()
    {
        // The missile body is a trigger sphere of radius 0.3. Its hidden BlastEffect carries a
        // larger trigger of radius 2 with MissileBlast.
        GameObject go = new GameObject("Missile");
        Sphere(go, 0.3f, true);
        MissileController missile = go.AddComponent<MissileController>();
        missile.Speed = 10;
        missile.Missile = Child("Body", go.transform);
        missile.BlastAudio = Child("BlastAudio", go.transform).AddComponent<AudioSource>();
        missile.BlastEffect = Child("BlastEffect", go.transform, false);
        Sphere(missile.BlastEffect, 2, true);
        missile.BlastEffect.AddComponent<MissileBlast>();
        return go;
    }

    private GameObject BuildTurret()
    {
        GameObject go = new GameObject("Turret");
        // The whole turret is scaled to 0.1 before its children are added.
        go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Turret turret = go.AddComponent<Turret>();
        turret.Barrel = Child("Barrel", go.transform).transform;
        // 枪口在炮塔缩放到 0.8 后离地 0.6，与角色的枪口同高
        turret.Dor = Child("Dor", turret.Barrel, new Vector3(0, 0.75f, 0)).transform;
        turret.MachineGunTowerAudio = Child("MachineGunTowerAudio", go.transform).AddComponent<AudioSource>();
        return go;
    }

    //==================================== 关卡 ====================================

    /// 主线关卡：1-5 为第一章，之后每章 6 关；每章第三关为奖励关（3、9…39），最后一关为 Boss 关（5、11…41）
    private GameObject BuildLevel(int n)
    {
        // From 42 on (42, 43 and 44) levels are existence levels of type 0, named by their number.
        if (n >= 42)
        {
            return BuildExistence(n.ToString(), 0);
        }
        GameObject root = LevelRoot(n.ToString(), new Vector3(40, 1, 70));
        LevelControl level = root.GetComponent<LevelControl>();
        // Worked cases: 5 gives boss. 11 gives (11−6)%6 = 5, so boss. 9 gives 3, so reward. 41
        // gives 35%6 = 5, so boss. 6 gives 0, so a normal level.
        bool boss = n <= 5 ? n == 5 : (n - 6) % 6 == 5;
        bool reward = n <= 5 ? n == 3 : (n - 6) % 6 == 3;
        if (boss)
        {
            level.Type = 3;
            level.BossPos = Child("BossPos", root.transform).transform;
            // Four points around the boss spawn. BossPos sits at the level origin, so these
            // positions are level-local.
            foreach (Vector3 p in new[] { new Vector3(-3, 2.7f, 15), new Vector3(3, 2.7f, 15), new Vector3(0, 2.7f, 17), new Vector3(0, 2.7f, 13) })
            {
                Child("Point", level.BossPos, p);
            }
            level.BossBrush.transform.localPosition = new Vector3(0, 2.7f, 10);
            // The BossPlane trigger zone, 14×6×4, is moved 10 ahead of the start.
            BossPlane plane = Zone(level.BossBrush);
            // The boss is built directly instead of through the registry. It is left inactive and
            // parented at local position z 15.
            plane.Boss = BuildBoss();
            plane.Boss.SetActive(false);
            plane.Boss.transform.SetParent(root.transform, false);
            plane.Boss.transform.localPosition = new Vector3(0, 2.7f, 15);
            plane.EffectBoss = Child("EffectBoss", root.transform, false);
            // Door starts inactive at z 8.
            plane.Door = Child("Door", root.transform, new Vector3(0, 0, 8), false).transform;
        }
        else if (reward)
        {
            RewardLevel rewardLevel = Child("RewardLevel", root.transform).AddComponent<RewardLevel>();
            rewardLevel.GoldenPillar = new List<GameObject>();
            // Three pillars, each with a 1×10×1 trigger box and Hp 1. Each pillar's Effect starts
            // inactive and carries RewardGold with a particle system.
            foreach (Vector3 p in new[] { new Vector3(-2, -0.62f, 5), new Vector3(0, -0.62f, 6), new Vector3(2, -0.62f, 5) })
            {
                GameObject pillar = Child("GoldenPillar", rewardLevel.transform, p);
                Box(pillar, new Vector3(1, 10, 1), true);
                pillar.AddComponent<Health>().Hp = 1;
                rewardLevel.GoldenPillar.Add(pillar);
                GoldenPillar golden = pillar.AddComponent<GoldenPillar>();
                golden.Effect = Child("Effect", pillar.transform, false);
                golden.Effect.AddComponent<RewardGold>().ps = golden.Effect.AddComponent<ParticleSystem>();
            }
            // Two boxes with solid colliders and rigidbodies and Hp 1. Their animators start
            // disabled.
            foreach (Vector3 p in new[] { new Vector3(-1.5f, 2.4f, 3), new Vector3(1.5f, 2.4f, 3) })
            {
                GameObject box = Child("RewardLevelBox", rewardLevel.transform, p);
                box.AddComponent<Rigidbody>();
                Box(box, Vector3.one, false);
                box.AddComponent<Health>().Hp = 1;
                RewardLevelBox rewardBox = box.AddComponent<RewardLevelBox>();
                rewardBox.Effect = Child("Effect", box.transform, false);
                rewardBox.animator = box.AddComponent<Animator>();
                rewardBox.animator.enabled = false;
            }
        }
        else
        {
            // A normal level has three type-1 enemies with seek 8 in EnemyObj. The two at z 12
            // (below 15) are group 1, and the one at z 16 is group 2.
            int group = 1;
            foreach (Vector3 p in new[] { new Vector3(-2, 2.74f, 12), new Vector3(2, 2.74f, 12), new Vector3(0, 2.74f, 16) })
            {
                GameObject enemy = BuildEnemy("Enemy", 1, p.z < 15 ? group : group + 1, 8);
                enemy.transform.SetParent(level.EnemyObj, false);
                enemy.transform.localPosition = p;
            }
            // A recruitable teammate is placed at (3, 2.7, 6).
            GameObject recruit = BuildTeammate("Player _1", true);
            recruit.transform.SetParent(root.transform, false);
            recruit.transform.localPosition = new Vector3(3, 2.7f, 6);
            // The zone sits at z 24 and the waves hang under Boss at z 31.
            level.BossBrush.transform.localPosition = new Vector3(0, 2.7f, 24);
            Zone(level.BossBrush);
            level.Boss.localPosition = new Vector3(0, 2.74f, 31);
            // Two inactive waves, Wave0 at z 0 and Wave1 at z 2 relative to Boss. Each holds two
            // type-1 enemies of group 3 with seek 40, at x −2 and 2.
            for (int wave = 0; wave < 2; wave++)
            {
                GameObject waveObj = Child("Wave" + wave, level.Boss, new Vector3(0, 0, wave * 2), false);
                for (int i = 0; i < 2; i++)
                {
                    GameObject enemy = BuildEnemy("Enemy", 1, 3, 40);
                    enemy.transform.SetParent(waveObj.transform, false);
                    enemy.transform.localPosition = new Vector3(i * 4 - 2, 0, 0);
                }
            }
        }
        return root;
    }

    /// 生存关（副本 Type 1）：怪物分波从远处的生成点出现，队友在附近出现
    private GameObject BuildExistence(string name, int type)
    {
        // The ground is 50×50. The 2×4×2 obstacle on layer 8 sits at x 15, z 20, the same as Xpos
        // and Zpos below.
        GameObject root = LevelRoot(name, new Vector3(50, 1, 50));
        GameObject obstacle = Child("Obstacle", root.transform, new Vector3(15, 2.7f, 20));
        obstacle.layer = 8;
        Box(obstacle, new Vector3(2, 4, 2), false);
        GameObject go = Child("Existence", root.transform);
        ExistenceLevel existence = Add<ExistenceLevel>(go);
        existence.Type = type;
        existence.EnemyObj = Child("Enemies", go.transform).transform;
        existence.Teammate = Child("Teammates", go.transform).transform;
        existence.EnemyObj_1 = Child("Points", go.transform).transform;
        existence.ExistenceMat = Child("ExistenceMat", go.transform);
        existence.ExistenceMat.AddComponent<MeshRenderer>();
        existence.RefreshDistance = 10;
        existence.delayTime = 2;
        // Type 0 (levels 42–44) gets three teammates, and type 1 copies get two.
        existence.TeammateNumber = type == 0 ? 3 : 2;
        existence.EnemyNumber = 6;
        existence.WaveNumber = 3;
        existence.WaveEnemyNumber = 3;
        existence.EnemyTypeNum = new List<int> { 1, 1, 1 };
        existence.EnemyType = new List<int> { 1, 1, 3 };
        existence.Transverse = 30;
        existence.Vertical = 30;
        existence.Xpos = 15;
        existence.Zpos = 20;
        existence.interval = 5;
        return root;
    }

    private GameObject LevelRoot(string name, Vector3 groundSize)
    {
        GameObject root = new GameObject(name);
        // The ground center z is size.z/2 − 15, so the floor always starts 15 behind the origin. A
        // depth of 70 gives center 20 (−15 to 55), and 50 gives center 10 (−15 to 35).
        GameObject ground = Child("Ground", root.transform, new Vector3(0, 1.9f, groundSize.z / 2 - 15));
        ground.tag = "Ground";
        ground.layer = 9;
        Box(ground, groundSize, false);
        LevelControl level = Add<LevelControl>(root);
        // PlayerPos sits at height 2.7, the same as the player's start.
        level.PlayerPos = Child("PlayerPos", root.transform, new Vector3(0, 2.7f, 0));
        level.EnemyObj = Child("EnemyObj", root.transform).transform;
        level.Boss = Child("Boss", root.transform).transform;
        // BossBrush starts inactive at the origin. Each level builder moves it and adds a zone
        // under it.
        level.BossBrush = Child("BossBrush", root.transform, Vector3.zero, false);
        return root;
    }

    private static BossPlane Zone(GameObject brush)
    {
        // A 14×6×4 trigger box on a BossPlane child. The component is returned so boss levels can
        // set its fields.
        GameObject go = Child("BossPlane", brush.transform);
        Box(go, new Vector3(14, 6, 4), true);
        return go.AddComponent<BossPlane>();
    }

    //==================================== 工具 ====================================

    private static GameObject Child(string name, Transform parent, Vector3 local = default, bool active = true)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays is false, so local is measured from the parent. A null parent gives a
        // root object.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = local;
        go.SetActive(active);
        return go;
    }

    private static GameObject Child(string name, Transform parent, bool active)
    {
        // Same as the first overload at the parent's origin.
        return Child(name, parent, Vector3.zero, active);
    }

    private static List<GameObject> Children(string name, int count, Transform parent)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Names are name0, name1 and so on, all inactive, e.g. Arms0 to Arms4.
            list.Add(Child(name + i, parent, false));
        }
        return list;
    }

    private static GameObject Body(string name, string tag, int layer)
    {
        // Characters get a CharacterController of radius 0.5, centered 0.5 up, plus an Animator.
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.layer = layer;
        CharacterController controller = go.AddComponent<CharacterController>();
        controller.radius = 0.5f;
        controller.center = new Vector3(0, 0.5f, 0);
        go.AddComponent<Animator>();
        return go;
    }

    private static void AttackEvents(Animator animator)
    {
        // Seven State values all fire AttackPistol with value 0.4.
        foreach (int state in new[] { 2, 7, 12, 13, 14, 15, 16 })
        {
            animator.AddEvent("State", state, "AttackPistol", 0.4f);
        }
    }

    private static GameObject Skin(string name, Transform parent)
    {
        // An active child carrying only a SkinnedMeshRenderer.
        GameObject go = Child(name, parent);
        go.AddComponent<SkinnedMeshRenderer>();
        return go;
    }

    private static GameObject Explosion(string name, Transform parent)
    {
        // The holder starts hidden, and its active Blast child, a trigger of radius 4 with
        // SelfExplosion, appears when the holder is activated.
        GameObject go = Child(name, parent, false);
        GameObject blast = Child("Blast", go.transform);
        Sphere(blast, 4, true);
        blast.AddComponent<SelfExplosion>();
        return go;
    }

    private static GameObject Blast(string name, Transform parent)
    {
        // Starts hidden itself, with a trigger of radius 3 and MineBlast.
        GameObject go = Child(name, parent, false);
        Sphere(go, 3, true);
        go.AddComponent<MineBlast>();
        return go;
    }

    private static SphereCollider Sphere(GameObject go, float radius, bool trigger)
    {
        // The caller chooses whether the sphere is a trigger or a solid collider.
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    private static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        // Same pattern as Sphere, with a box size.
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return collider;
    }

    private static GameObject Root(string name, bool ui)
    {
        // UI roots get a RectTransform at creation, and every root starts inactive.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        return go;
    }

    private GameObject Panel(string name, bool active)
    {
        // A direct canvas child, so Obj gives it no automatic Image. It is registered for Print.
        GameObject panel = Obj(name, canvas, active);
        screens.Add(panel);
        return panel;
    }

    // UI 物体：每个都放在不同的位置，按钮不会重叠；面板之下的物体默认带一个 Image
    private GameObject Obj(string name, Transform parent, bool active, bool image = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        // The first UI object lands at x 100 and the next at 200. At 80 wide each rect leaves a
        // 20-unit gap, so a tap test at one object's position falls only inside rects that are
        // stretched, such as FullScreen ones.
        nextX += 100;
        RectTransform rect = (RectTransform)go.transform;
        rect.position = new Vector3(nextX, 0, 0);
        rect.sizeDelta = new Vector2(80, 80);
        go.SetActive(active);
        // Panels, which sit directly on the canvas, get no Image. Everything deeper gets one
        // unless image is false, as in Txt.
        if (image && parent != canvas)
        {
            go.AddComponent<Image>();
        }
        return go;
    }

    private Text Txt(string name, Transform parent)
    {
        // The Text object has no Image, so it is never a hit target.
        return Obj(name, parent, true, false).AddComponent<Text>();
    }

    private Image Img(string name, Transform parent)
    {
        // Returns the Image that Obj added.
        return Obj(name, parent, true).GetComponent<Image>();
    }

    // 按钮以它调用的方法命名，带参数时写在括号里
    private Button Btn(Transform parent, Component target, string method, params object[] args)
    {
        // Only the first argument appears in the name, e.g. "OnFlop(1)".
        Button button = Obj(args.Length == 0 ? method : method + "(" + args[0] + ")", parent, true).AddComponent<Button>();
        if (target != null)
        {
            // The method is looked up by name on the target's runtime type, public or private. The
            // args array is captured and passed on every click.
            MethodInfo info = target.GetType().GetMethod(method, Members);
            button.onClick.AddListener(() => info.Invoke(target, args));
        }
        return button;
    }

    private static T Add<T>(GameObject go) where T : Component
    {
        T component = go.AddComponent<T>();
        // Walks T and its base types up to, but not including, MonoBehaviour, so inherited list
        // fields are covered too. For types not derived from MonoBehaviour the walk ends at null.
        for (Type type = typeof(T); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
            {
                // Only public fields that are still null and whose type implements IList are set.
                // An array becomes length 0, e.g. RectTransform[], and a List<Image> becomes a new
                // empty list. Fields already set are left alone.
                if (field.IsPublic && field.GetValue(component) == null && typeof(IList).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(component, field.FieldType.IsArray
                        ? Array.CreateInstance(field.FieldType.GetElementType(), 0)
                        : Activator.CreateInstance(field.FieldType));
                }
            }
        }
        return component;
    }

    // 按字段名创建并赋值界面元素：Text、Image、GameObject、Transform
    private void Fill(MonoBehaviour script)
    {
        // Only public fields declared on the script's own type are considered, so inherited fields
        // are never filled.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Fields that already hold an object are kept, so explicit assignments made before
            // Fill take priority.
            if (field.GetValue(script) as UnityEngine.Object != null)
            {
                continue;
            }
            if (field.FieldType == typeof(Text))
            {
                field.SetValue(script, Txt(field.Name, script.transform));
            }
            else if (field.FieldType == typeof(Image))
            {
                field.SetValue(script, Img(field.Name, script.transform));
            }
            else if (field.FieldType == typeof(GameObject))
            {
                // GameObject fields get inactive objects, while Transform and RectTransform fields
                // below get active ones.
                field.SetValue(script, Obj(field.Name, script.transform, false));
            }
            else if (field.FieldType == typeof(Transform) || field.FieldType == typeof(RectTransform))
            {
                field.SetValue(script, Obj(field.Name, script.transform, true).transform);
            }
        }
    }
}
