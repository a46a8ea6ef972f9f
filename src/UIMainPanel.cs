/*
 * Runs the main menu: it shows level progress, sells hero, attack and HP upgrades for gold, and
 * rebuilds the player's team from saved data. The whole hero count is saved as one character
 * level, and LoadTeammate splits it into groups of 25 (tier 3) and 5 (tier 2) to spawn teammates
 * through BattleController. AddTeammate adds one tier-1 unit at a time and merges any five units
 * of a tier into the next tier. Update recalculates prices and button states every frame from
 * PlayeData. The OneTeammate, TwoTeammate and ThreeTeammate fields are scratch values that several
 * methods overwrite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The first instance to wake becomes _instance. UIManger._instance must already be set before
/// Update reads NoviceGuidePanel.
/// </summary>
public class UIMainPanel : MonoBehaviour {

    //进度条显示
    public List<string> LevelDisplay;

    /// <summary>
    /// The starting value is overwritten by LoadTeammate and UpdateCombatEffectiveness before it is
    /// read.
    /// </summary>
    private int levelNum = 24;
    /// <summary>
    /// Uniform scale factors for tier-2 and tier-3 units. Tier-1 units keep the prefab's own scale.
    /// </summary>
    private float LevelTwo = 1.2f;
    private float LevelThree = 1.4f;

    /// <summary>
    /// 任务判断
    /// </summary>
    private int[] TaskCondition = new int[]{ 2500, 1, 15, 40,20,30,1000,25000 };

    /// <summary>
    /// Holds the characters of the chosen progress string, one per entry, in reverse order.
    /// </summary>
    public List<string> DisplayList = new List<string>();
    public GameObject NoviceGuideObj;
    public GameObject NoviceGuideObj_1;
    public GameObject LevelDisplayObj;



    //存在概念
    public GameObject Existence;
    public GameObject Play;
    public GameObject ExistencePlay;

    public List<GameObject> NoviceGuide;
    public List<GameObject> NoviceGuide_1;
    /// <summary>
    /// Awake assigns this only if it is still null, so a second panel never replaces the first.
    /// </summary>
    public static UIMainPanel _instance;
    ETCJoystick moveJoystick;
    public Text ExistenceLevel;
    public Text ComatEffectiveness;//战斗力
    public Text CopyComatEffectiveness;//战斗力
    public Text GoldNum;//金币
    public Text TeammateNum;//人物花费
    public Text AttackNum;//攻击花费
    public Text HpNum;//生命补充花费
    public Text TeammateLevel;
    public Text AttackLevel;
    public Text HpLevel;
    public Text PlayLevel;
    /// <summary>
    /// Set only by UpdateCombatEffectiveness and copied into both power labels every frame.
    /// </summary>
    int CombatEffectivenessNum;

   /// <summary>
   /// Prices are recalculated in Update every frame from the saved levels, so the purchase handlers
   /// always charge the value on display.
   /// </summary>
   int GoldTeammate;
    int GoldAttack ;
    int GoldHp ;

    //广告加英雄
    public GameObject TeammateAds;
    public Button TeammateBut;
    public Button AttackBut;
    public Button HpBut;

    //升级特效
    public GameObject LeveEffect;

    //合体
    int OneTeammate;
    /// <summary>
    /// Scratch counters that LoadTeammate, UpdateCombatEffectiveness and the GetTeammate methods
    /// overwrite, so each value only holds until the next of those calls.
    /// </summary>
    int TwoTeammate;
    int ThreeTeammate;
    public Image LevelDisplayIcon;
    /// <summary>
    /// While true, the hero button stays clickable even without enough gold.
    /// </summary>
    bool IsTeammateAds;
    //复制
    public Button CopyBut;

    //任务tanhao
    public GameObject tanhao;
    int tanhaoIndex;
    Button MainButton;
    //新手引导
    public int NoviceGuideAttack;

    /// <summary>
    /// Offset that SetLevelDisplay subtracts to number each progress slot.
    /// </summary>
    int DisplayIndex;
    int ChapterNum;
    Vector3 pos;
    Vector3 pos1;

    void Awake()
    {
        // A saved character level of 0 is raised to 1, so the hero split in LoadTeammate always
        // counts the player as one unit.
        if (_instance == null)
        {
            _instance = this;
        }
        if(PlayeData.GetCharacterLevel()==0)
        {
            PlayeData.SetCharacterLevel(1);
        }
    }
    void Start()
    {
        // The joystick stays disabled on the menu, and only OnPlay turns it on.
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
        MainButton = GetComponent<Button>();
        // MainButton is the Button on this same object; Update toggles it while the guide panel is
        // open.
        moveJoystick.enabled = false;

        //声音
        if (PlayeData.GetSound() == 0)
        {
            // A saved sound value of 0 leaves audio on, and any other value mutes it.
            AudioManager._instance.IsCloseAudio = false;
        }
        else
        {
            AudioManager._instance.IsCloseAudio = true;
        }
        //震动
        if (PlayeData.GetShock()==0)
        {
            // The vibration setting follows the same rule: 0 keeps shock on.
            BattleController._instance.IsCloseShock = false;
        }
        else
        {
            BattleController._instance.IsCloseShock = true;
        }
    }
    void OnEnable ()
    {
        // Reset on every enable, so guided attack presses are counted anew each time the menu
        // opens.
        NoviceGuideAttack = 0;

        if(PlayeData.GetLevel()==6)
        {
            Debug.Log("应用内评价");
           
        }
        //按钮初始化
        if (PlayeData.GetLevel() < 4 && PlayeData.GetNoviceGuide() < 3)
            CopyBut.interactable = false;
        else
            CopyBut.interactable = true;
        // The banner is hidden on the menu; OnPlay shows it again unless the purchase flag is 1.
        TopOnManager.Instance.bannerVisible(false);
        // A positive existence count shows the existence view instead of the level progress strip.
        if (PlayeData.GetExistenceNum()>0)
        {
            LevelDisplayObj.SetActive(false);
            Play.SetActive(false);
            Existence.SetActive(true);
            ExistencePlay.SetActive(true);
        }
        else
        {
            SetLevelDisplay();
        }
        LeveEffect.SetActive(false);
        // Rebuilds the team from the saved character level each time the panel is enabled.
        LoadTeammate();
    }
    
    /// <summary>
    /// 广告加英雄
    /// </summary>
    public void OnAddTeammateAds()
    {
        // The flag is cleared before the video plays, so the hero button falls back to its gold
        // check.
        IsTeammateAds = false;

        TeammateAds.SetActive(false);
        TopOnManager.Instance.showVideo(TeammateAdsCallBack);
    }
    void TeammateAdsCallBack()
    {
        // UpUpdateTeammate yields one frame before AddTeammate(0). Type 0 skips the sound and the
        // gold cost.
        StartCoroutine (UpAddTeammate());
    }
    IEnumerator  UpAddTeammate()
    {
        yield return null;
        AddTeammate(0);
    }
    public void OnVideo()
    {
        TopOnManager.Instance.showVideo(OnVideoCallBack);
    }
    private void OnVideoCallBack()
    {
        // The reward for a watched video is a flat 3000 gold.
        PlayeData.AddGold(3000);
    }
    /// <summary>
    /// 过关进度显示
    /// </summary>
    void SetLevelDisplay()
    {
        // Example: the string "1203" becomes ["3","0","2","1"]. Slot 0 gets Type 3 and levelNum
        // equal to next level minus 1, slot 1 gets Type 0 and next level minus 2, and so on. Every
        // character must be a digit. The slot list needs at least as many entries as the string
        // has characters.
        DisplayIndex = 0;
        DisplayList.Clear();
        string item = LevelDisplay[PlayeData.GetLevelDisplayIndex ()];
           for(int i = 0; i < item.Length; i ++)
        {
            DisplayList.Add(item[i].ToString());
        }
        DisplayList.Reverse();
        Debug.Log(PlayeData.GetLevel());
        GetChapter();
        // Levels 1 to 5 use the first slot set and the other levels use the second. Only one of
        // the two set objects stays active.
        if (PlayeData.GetLevel() <= 5)
        {
            for (int i = 0; i < DisplayList.Count; i++)
            {
                DisplayIndex++;
                NoviceGuide[i].GetComponent<LevelDisplay>().Type = int.Parse(DisplayList[i]);
                NoviceGuide[i].GetComponent<LevelDisplay>().levelNum = PlayeData.GetNextLevelNum() - DisplayIndex;
            }
            NoviceGuideObj.SetActive(true);
            NoviceGuideObj_1.SetActive(false);
        }
        else
        {
            for (int i = 0; i < DisplayList.Count; i++)
            {
                DisplayIndex++;
                NoviceGuide_1[i].GetComponent<LevelDisplay>().Type = int.Parse(DisplayList[i]);
                NoviceGuide_1[i].GetComponent<LevelDisplay>().levelNum = PlayeData.GetNextLevelNum() - DisplayIndex;
            }
            NoviceGuideObj.SetActive(false);
            NoviceGuideObj_1.SetActive(true);
        }
        
        

    }

    /// <summary>
    /// 获取章节
    /// </summary>
    void GetChapter()
    {
        // Level 5 and below is chapter 1, and each later chapter covers six levels: 6–11 is
        // chapter 2 and 12–17 is chapter 3. Level 14 loads the sprite "UI/Main/LevelDisplay/3".
        // Above level 41 no branch matches, so ChapterNum keeps its previous value.
        if (PlayeData.GetLevel() <= 5)
        {
            ChapterNum = 1;
        }
        else if (PlayeData.GetLevel() > 5 && PlayeData.GetLevel() <= 11)
        {
            ChapterNum = 2;
        }
        else if (PlayeData.GetLevel() > 11 && PlayeData.GetLevel() <= 17)
        {
            ChapterNum = 3;

        }
        else if (PlayeData.GetLevel() > 17 && PlayeData.GetLevel() <= 23)
        {
            ChapterNum = 4;
        }
        else if (PlayeData.GetLevel() > 23 && PlayeData.GetLevel() <= 29)
        {
            ChapterNum = 5;
        }
        else if (PlayeData.GetLevel() > 29 && PlayeData.GetLevel() <= 35)
        {
            ChapterNum = 6;
        }
        else if (PlayeData.GetLevel() > 35 && PlayeData.GetLevel() <= 41)
        {
            ChapterNum = 7;
        }
        LevelDisplayIcon.sprite = Resources.Load<Sprite>("UI/Main/LevelDisplay/" + ChapterNum + "");
    }

    /// <summary>
    /// 英雄增加数
    /// </summary>
    public void LoadTeammate()
    {
        // Example with level 37: Three = 1, Two = (37−25)/5 = 2, One = 37−25−10 = 2. The player
        // takes the tier-3 slot, which leaves no tier-3 teammates. Since the player is tier 3, Two
        // stays 2 and two tier-2 teammates spawn. One stays 2 and two tier-1 teammates spawn.
        levelNum = PlayeData.GetCharacterLevel();
        ThreeTeammate = levelNum / 25;
        TwoTeammate = (levelNum - ThreeTeammate * 25) / 5;
        OneTeammate = levelNum - ((ThreeTeammate * 25) + (TwoTeammate * 5));
        //UI加载
        UpdateCombatEffectiveness();


        //主角
        if  (ThreeTeammate>=1)
        {
            // The player always takes the highest tier available, so it is removed from that
            // tier's count before any teammates spawn.
            BattleController._instance.m_Player.GetComponent<PlayerController>().Level = 3;
            BattleController._instance.m_Player.transform.localScale = new Vector3(LevelThree, LevelThree,LevelThree);
            ThreeTeammate--;
        }
        //剩余3级
        if (ThreeTeammate > 0)
        {
            for (int i = 0; i < ThreeTeammate; i++)
            {
                OnAddTeammate_Initial(3);
            }
        }
     

        // The player takes tier 2 only if it did not already take tier 3.
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level !=3)
        {
            if (TwoTeammate > 0)
            {
                BattleController._instance.m_Player.GetComponent<PlayerController>().Level = 2;
                BattleController._instance.m_Player.transform.localScale = new Vector3(LevelTwo, LevelTwo, LevelTwo);
                TwoTeammate--;

            }
        }
       
        //剩余2级
        if (TwoTeammate > 0)
        {
            for (int i = 0; i < TwoTeammate; i++)
            {
                OnAddTeammate_Initial(2);
            }
        }


        // This assigns the value it already holds. Its only effect is the decrement, which counts
        // the player as one of the tier-1 units when no higher tier was taken.
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 1)
        {
            BattleController._instance.m_Player.GetComponent<PlayerController>().Level = 1;
            OneTeammate--;
        }
       
        //剩余1级
        if (OneTeammate>0)
        {
            for (int i = 0; i < OneTeammate; i++)
            {
                OnAddTeammate_Initial(1);
            }
        }


        //初始化主角血量
        LevelUpdateHp(BattleController._instance.m_Player, BattleController._instance.m_Player.GetComponent<PlayerController>().Level);

    }

    /// <summary>
    /// Each frame refreshes the labels, prices and button states, and re-checks the task marker.
    /// </summary>
    void Update()
    {
        TipsHongdian();

        GoldNum.text = PlayeData.GetGold().ToString();
        TeammateLevel.text = "Lv" + PlayeData.GetCharacterLevel().ToString();
        // Attack and HP levels are stored from 0 and shown plus one, while the character level is
        // stored from 1 and shown as is.
        AttackLevel.text = "Lv" + (PlayeData.GetAttackLevel()+1).ToString();
        HpLevel.text = "Lv" + (1+PlayeData.GetHpLevel()).ToString();

        //自检
        GoldAttack = 15+15* PlayeData.GetAttackLevel();
        // Example: HP level 2 costs 15 + 200 = 215. A character level of 3 costs 15 + 500 = 515
        // for the next hero, and level 1 costs 15.
        GoldHp = 15 + 100 * PlayeData.GetHpLevel();
        GoldTeammate =  15 + 250 * (PlayeData.GetCharacterLevel()-1);

       

        //花费
        TeammateNum.text = GoldTeammate.ToString();
        AttackNum.text = GoldAttack.ToString();
        HpNum.text = GoldHp.ToString();

        PlayLevel.text= "LEVEL " + PlayeData.GetLevel().ToString();
        ComatEffectiveness.text = CombatEffectivenessNum.ToString();
        CopyComatEffectiveness.text = CombatEffectivenessNum.ToString();

        // The panel's own button is locked while the novice guide is showing.
        if (UIManger._instance.NoviceGuidePanel.activeSelf)
        {
            MainButton.interactable =false;
        }
        else
        {
            MainButton.interactable = true;
        }
        //按钮判断
        if (PlayeData.GetGold() < GoldAttack||NoviceGuideAttack==5)
        {
            // This runs when gold is short or on the fifth guided attack press. The attack button
            // locks, the guide step is saved at levels 5 and 11, the counter resets and the guide
            // closes.
            AttackBut.interactable = false;

            if (PlayeData.GetLevel() == 11)
               PlayeData.SetNoviceGuide(5);
            if (PlayeData.GetLevel()==5)
                PlayeData.SetNoviceGuide(4);
            NoviceGuideAttack = 0;
            UIManger._instance.NoviceGuidePanel.SetActive(false);
        }
        else
        {
            AttackBut.interactable = true;
        }

        if (PlayeData.GetGold() < GoldHp)
        {
            // The HP button follows the same gold rule but has no guide step.
            HpBut.interactable = false;

        }
        else
        {
            HpBut.interactable = true;
        }
        //英雄
        if (PlayeData.GetGold() < GoldTeammate&&!IsTeammateAds)
        {
            // When IsTeammateAds is set, the button stays enabled without gold. OnAddTeammate
            // still checks gold before it spends any.
            TeammateBut.interactable = false;
        }
        else
        {
            TeammateBut.interactable = true;
        }

        // The existence label is only written while the count is positive, so a zero count leaves
        // the old text.
        if (PlayeData.GetExistenceNum() > 0)
        {
            ExistenceLevel.text = PlayeData.GetExistenceNum().ToString();
        }

    }
    public void OnSet()
    {
        AudioManager._instance.PlayButtonAudioClick();
        UIManger._instance.SetPanel.SetActive(true);

    }
    public void OnOpenCopy()
    {
        // Below guide stage 3, the guide moves to stage 2, and the panel is turned off and on so
        // that its enable logic runs again.
        if (PlayeData.GetNoviceGuide() < 3)
        {
            UIManger._instance.NoviceGuidePanel.SetActive(false);
            PlayeData.SetNoviceGuide(2);
            UIManger._instance.NoviceGuidePanel.SetActive(true);
        }
        UIManger._instance.CopyPanel.SetActive(true);
    }
    public void OnPlay()
    {
        // Starting a level drops any pending ad offer for a hero.
        IsTeammateAds = false;
        TeammateAds.SetActive(false);
        if (PlayeData.GetInternalPurchase() != 1)
        {
            TopOnManager.Instance.showBanner(1);
            TopOnManager.Instance.bannerVisible(true);
        }
            AudioManager._instance.PlayLevelAudioClick();
        UIManger._instance.PlayTipsPanel.SetActive(true);
        // Level type 0 opens the battle panel and type 3 the boss panel. Other types open neither,
        // and reward levels add their own panel on top.
        if (BattleController.LevelType == 0)
        {
            UIManger._instance.BattlePanel.SetActive(true);
        }
        else if (BattleController.LevelType == 3)
        {
            UIManger._instance.BossPanel.SetActive(true);
        }
        if (RewardLevel.IsRewardLevel)
        {
            UIManger._instance.RewardLevelPanel.SetActive(true);
        }
        BattleController._instance.IsPlay = true;
        CameraShareScript.State = 2;
        // Turning this object off stops its Update; OnEnable runs again when the menu returns.
        this.gameObject.SetActive(false);
        moveJoystick.enabled = true;

        // The analytics payload records the character, attack and HP levels as they are when the
        // level starts.
        Dictionary<string, object> PlayLevelDic = new Dictionary<string, object>();
        PlayLevelDic.Add("人物", "等级" + PlayeData.GetCharacterLevel());
        PlayLevelDic.Add("攻击力", "等级" + PlayeData.GetAttackLevel());
        PlayLevelDic.Add("生命值", "等级" + PlayeData.GetHpLevel());

        TdScenes.event_dic("玩家关卡" + PlayeData.GetLevel() + "状态", PlayLevelDic);
        TdScenes.event_lv(0, "关卡" + PlayeData.GetLevel().ToString(), "");

    }

    /// <summary>
    /// 增加英雄
    /// </summary>
    public void OnAddTeammate()
    {
        // Below guide stage 3, pressing the hero button records stage 1.
        if (PlayeData.GetNoviceGuide() < 3)
        {
            PlayeData.SetNoviceGuide(1);
        }
            UIManger._instance.NoviceGuidePanel.SetActive(false);
        // After a purchase, the cost is recalculated from the new level. If the remaining gold
        // can't cover it, the ad offer appears and keeps the button live.
        if (PlayeData.GetGold() >=GoldTeammate)
        {
            AddTeammate(1);
            GoldTeammate = 15 + 250 * (PlayeData.GetCharacterLevel() - 1);
            //自检看广告弹出
            if (PlayeData.GetGold() < GoldTeammate)
            {
                IsTeammateAds = true;
                TeammateAds.SetActive(true);
            }
           
        }
    }
    /// <summary>
    /// Type 1 is a paid purchase with sound that deducts GoldTeammate; any other type is free. The
    /// saved level rises before the new unit spawns, so the saved count and the spawned units stay
    /// in step.
    /// </summary>
    void AddTeammate(int type)
    {
        if(type==1)
        {
            //声音
            AudioManager._instance.PlayLevelButAudioClick();
            PlayeData.deleteGold(GoldTeammate);
        }
        //升级特效
        LevelEffect(TeammateBut.transform.position);
        PlayeData.SetCharacterLevel(PlayeData.GetCharacterLevel() + 1);
        //查询列表
        GeneratePos._instance.OnLoad();
        //创建克隆体
        GameObject Obj =   Instantiate(Resources.Load<GameObject>("Player _2"));
        BattleController._instance.TeammateList.Add(Obj);
        Obj.tag = "Teammate";
        Obj.transform.SetParent(BattleController._instance.LevelObj.transform);
        // The loop doesn't stop on a match, so each empty slot (no children) overwrites the
        // position. The unit ends up at the last empty slot in ObjList.
        for (int i = 0; i < GeneratePos._instance.ObjList.Count; i++)
        {
            if (GeneratePos._instance.ObjList[i].transform.childCount == 0)
            {
                pos = GeneratePos._instance.ObjList[i].transform.position;
                pos.y =2.7f;
                Obj.transform.position = pos;
                Obj.GetComponent<Teammate>().Follow = GeneratePos._instance.ObjList[i].transform;
                Obj.gameObject.layer = 10;

            }
        }
        Obj.GetComponent<Teammate>().hero.enabled = true;

        Obj.GetComponent<Teammate>().LevelEffect.SetActive(true);


        Obj.GetComponent<Teammate>().SynthesisEffect.SetActive(true);
        //合体判断
        //一级合体
        if (GetTeammateOne() == 5)
        {
            SynthesisOne();
        }
        //二级合体
        if (GetTeammateTwo() == 5)
        {
            SynthesisTwo();
        }

        UpdateCombatEffectiveness();

    }
    /// <summary>
    /// 总战斗力
    /// </summary>
    void UpdateCombatEffectiveness()
    {
        // Each hero level is worth 250 whatever its tier, because 1250 = 5×250 and 6250 = 25×250.
        // Example: level 37 gives 500 + 2500 + 6250 = 9250, plus attack level ×10 and HP level
        // ×20.
        levelNum = PlayeData.GetCharacterLevel();
        ThreeTeammate = levelNum / 25;
        TwoTeammate = (levelNum - ThreeTeammate * 25) / 5;
        OneTeammate = levelNum - ((ThreeTeammate * 25) + (TwoTeammate * 5));
        CombatEffectivenessNum = (OneTeammate * 250) + (TwoTeammate * 1250 )+(ThreeTeammate * 6250)+(PlayeData.GetAttackLevel()*10)+ (PlayeData.GetHpLevel()*20);
    }
    public void OnAddAttack()
    {
        // Presses are counted only while the guide is showing, and Update locks the button on the
        // fifth.
        if(UIManger._instance.NoviceGuidePanel.activeSelf)
        {
            NoviceGuideAttack++;
        }
        if (PlayeData.GetGold() >= GoldAttack)
        {
            //声音
            AudioManager._instance.PlayLevelButAudioClick();
            // The level rises before the gold is taken, and GoldAttack is the price from the last
            // Update, which matches the label.
            PlayeData.SetAttackLevel(PlayeData.GetAttackLevel() + 1);
            PlayeData.deleteGold(GoldAttack);
            //升级特效
            LevelEffect(AttackBut.transform.position);
            UpdateCombatEffectiveness();

        }
    }
    public void OnAddHp()
    {
        if (PlayeData.GetGold() >= GoldHp)
        {
            //声音
            AudioManager._instance.PlayLevelButAudioClick();
            PlayeData.SetHpLevel(PlayeData.GetHpLevel() + 1);
            PlayeData.deleteGold(GoldHp);
            // Raising the HP level changes every unit's HP, so all units are recalculated, not
            // just the player.
            UpdateHp();
            //升级特效
            LevelEffect(HpBut.transform.position);
            UpdateCombatEffectiveness();
        }
    }
    /// <summary>
    /// 升级特效
    /// </summary>
    void LevelEffect(Vector3 pos)
    {
        // Turning the effect off and then on replays its enable-time behaviour even if it was
        // already active, before it moves to the button.
        LeveEffect.SetActive(false);
        LeveEffect.SetActive(true);
        LeveEffect.transform.position = pos;
    }
    /// <summary>
    /// 初始化英雄加载
    /// </summary>
    public void OnAddTeammate_Initial(int level)
    {
        //查询列表
        GeneratePos._instance.OnLoad();
        //创建克隆体
        GameObject Obj = Instantiate(Resources.Load<GameObject>("Player _2"));
        // Unlike AddTeammate, this takes the tier explicitly, spends no gold, plays no effects and
        // runs no merge check. It is used only to restore saved units.
        BattleController._instance.TeammateList.Add(Obj);
        Obj.GetComponent<Teammate>().Level = level;
        Obj.tag = "Teammate";
        Obj.transform.SetParent(BattleController._instance.LevelObj.transform);
        for (int i = 0; i < GeneratePos._instance.ObjList.Count; i++)
        {
            if (GeneratePos._instance.ObjList[i].transform.childCount == 0)
            {
                pos1 = GeneratePos._instance.ObjList[i].transform.position;
                pos1.y = 2.7f;
                Obj.transform.position = pos1;
                Obj.GetComponent<Teammate>().Follow = GeneratePos._instance.ObjList[i].transform;
                Obj.gameObject.layer = 10;

            }
        }
        Obj.GetComponent<Teammate>().hero.enabled = true;


        // Tier 1 keeps the prefab's scale; tiers 2 and 3 use the shared factors.
        if (level==2)
        {
            Obj.transform.localScale = new Vector3(LevelTwo, LevelTwo, LevelTwo);
        }
        else if (level==3)
        {
            Obj.transform.localScale = new Vector3(LevelThree, LevelThree, LevelThree);

        }
        LevelUpdateHp(Obj, Obj.GetComponent<Teammate>().Level);

    }
  

    /// <summary>
    /// 获取一级英雄数
    /// </summary>
    /// <returns></returns>
    int GetTeammateOne()
    {

        // Counts tier-1 teammates plus the player if it is tier 1, and also overwrites the shared
        // OneTeammate field.
        OneTeammate = 0;
        for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
        {
            if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 1)
                OneTeammate++;
        }
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 1)
            OneTeammate++;
        return OneTeammate;
    }
    int GetTeammateTwo()
    {

        // Same count for tier 2; it overwrites TwoTeammate.
        TwoTeammate = 0;
        for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
        {
            if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 2)
                TwoTeammate++;
        }
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 2)
            TwoTeammate++;
        return TwoTeammate;
    }
    int GetTeammateThree()
    {

        // Same count for tier 3; it overwrites ThreeTeammate.
        ThreeTeammate = 0;
        for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
        {
            if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 3)
                ThreeTeammate++;
        }
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 3)
            ThreeTeammate++;
        return ThreeTeammate;
    }
    /// <summary>
    /// 合成一级
    /// </summary>
    void SynthesisOne()
    {
        // If the player is tier 1, it becomes tier 2 and every tier-1 teammate is flagged
        // IsSynthesis. Otherwise, with five tier-1 teammates, the first one in the list is
        // promoted, which drops sum to 4, and the other four are flagged.
        int sum= GetTeammateOne();
        if (BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 1)
        {
            BattleController._instance.m_Player.GetComponent<PlayerController>().Level = 2;
            BattleController._instance.m_Player.transform.localScale = new Vector3(LevelTwo, LevelTwo, LevelTwo);
            BattleController._instance.m_Player.GetComponent<PlayerController>().LevelEffect.SetActive(true);
            // The merge effect is shown only on the player's promotion branch.
            BattleController._instance.m_Player.GetComponent<PlayerController>().MERGEEffect.SetActive(true);
            LevelUpdateHp(BattleController._instance.m_Player, 2);
            for (int j = 0; j < BattleController._instance.TeammateList.Count; j++)
            {
                if (BattleController._instance.TeammateList [j].GetComponent<Teammate>().Level == 1)
                {
                 
                    BattleController._instance.TeammateList[j].GetComponent<Teammate>().IsSynthesis = true;
                }
            }

        }
        else
        {
            for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
            {
                
                if(sum==5)
                {
                    if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 1)
                    {
                        sum--;
                        BattleController._instance.TeammateList[i].transform.localScale = new Vector3(LevelTwo, LevelTwo, LevelTwo);
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level = 2;
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().LevelEffect.SetActive(true);
                        // The effect is turned off and then on so it replays on the promoted unit.
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().SynthesisEffect.SetActive(false);
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().SynthesisEffect.SetActive(true);
                        LevelUpdateHp(BattleController._instance.TeammateList[i], 2);
                    }
                }
                else
                {
                    if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 1)
                    {
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().IsSynthesis = true;
                    }
                }
              

            }
        }

    }
    /// <summary>
    /// 合成二级
    /// </summary>
    void SynthesisTwo()
    {
        // Same rule one tier higher: five tier-2 units produce a single tier-3 unit, the player
        // first if it is tier 2.
        int sum = GetTeammateTwo();
        if ( BattleController._instance.m_Player.GetComponent<PlayerController>().Level == 2)
        {
            BattleController._instance.m_Player.GetComponent<PlayerController>().Level = 3;
            BattleController._instance.m_Player.transform.localScale = new Vector3(LevelThree, LevelThree, LevelThree);
            BattleController._instance.m_Player.GetComponent<PlayerController>().LevelEffect.SetActive(true);
            BattleController._instance.m_Player.GetComponent<PlayerController>().MERGEEffect.SetActive(true);
            LevelUpdateHp(BattleController._instance.m_Player, 3);
            for (int j = 0; j < BattleController._instance.TeammateList.Count; j++)
            {
                if (BattleController._instance.TeammateList [j].GetComponent<Teammate>().Level == 2)
                {
                 
                    BattleController._instance.TeammateList[j].GetComponent<Teammate>().IsSynthesis = true;
                }
            }

        }
        else
        {
            for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
            {

                // After the first tier-2 teammate is promoted, sum is 4, so every later tier-2
                // teammate is only flagged.
                if(sum==5)
                {
                    if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 2)
                    {
                        sum--;
                        BattleController._instance.TeammateList[i].transform.localScale = new Vector3(LevelThree, LevelThree, LevelThree);
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level = 3;
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().LevelEffect.SetActive(true);
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().SynthesisEffect.SetActive(false);
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().SynthesisEffect.SetActive(true);
                        LevelUpdateHp(BattleController._instance.TeammateList[i], 3);
                    }
                }
                else
                {
                    if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level == 2)
                    {
                        BattleController._instance.TeammateList[i].GetComponent<Teammate>().IsSynthesis = true;
                    }
                }
               

            }
        }

    }
    /// <summary>
    /// 合成三级
    /// </summary>
    void SynthesisThree()
    {


    }
    /// <summary>
    /// 更新生命
    /// </summary>
    void UpdateHp()
    {
        //主角
        int main = BattleController._instance.m_Player.GetComponent<PlayerController>().Level * 20 * 2;
        // HP is tier × 40 plus HP level × 5. Example: tier 2 with HP level 3 gives 80 + 15 = 95.
        main = main + (PlayeData.GetHpLevel() * 5);
        BattleController._instance.m_Player.GetComponent<Health>().Hp = main;
        //队友
        for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
        { 
             // Teammates use the same formula with their own tier.
             int level = BattleController._instance.TeammateList[i].GetComponent<Teammate>().Level * 20 * 2;
            level = level + (PlayeData.GetHpLevel() * 5);
            BattleController._instance.TeammateList[i].GetComponent<Health>().Hp = level;

        }

    }
    void LevelUpdateHp(GameObject obj,int level)
    {
        // The tier is passed in rather than read from the object, so callers can set HP for a tier
        // they have just assigned. Example: tier 3 at HP level 0 gives 120.
        int main = 20 * level * 2;
        obj.GetComponent<Health>().Hp = main + (PlayeData.GetHpLevel() * 5);
    }

    /// <summary>
    /// 打开任务面板
    /// </summary>
    public void OnOpenTask()
    {
        UIManger._instance.TaskPanel.SetActive(true);
    }

    /// <summary>
    /// 任务红点
    /// </summary>
    void TipsHongdian()
    {
         // The count resets every frame before the tasks are checked again.
         tanhaoIndex = 0;
        if (PlayeData.GetTaskIDData()[0] != ""|| PlayeData.GetTaskIDData()[0] !=null)
        {
            // With fewer than three task IDs the method returns early, and the marker keeps its
            // previous state.
            if (PlayeData.GetTaskIDData().Length<3)
            {
                return;
            }
            for (int i = 0; i < PlayeData.GetTaskIDData().Length; i++)
            {

                // Each ID is parsed and used as an index into both the target data and
                // TaskCondition, so it must be 0–7. A task counts when its progress reaches its
                // condition and isn't equal to 999999.
                if (PlayeData.GetTaskTargetData()[int.Parse(PlayeData.GetTaskIDData()[i])] != 999999&& PlayeData.GetTaskTargetData()[int.Parse(PlayeData.GetTaskIDData()[i])] >= TaskCondition[int.Parse(PlayeData.GetTaskIDData()[i])])
                {
                    tanhaoIndex++;
                }

            }
            // The marker shows if at least one task qualifies.
            if (tanhaoIndex >= 1)
            {
                tanhao.SetActive(true);
            }
            else
            {
                tanhao.SetActive(false);
            }
        }

    }

    /// <summary>
    /// 内购
    /// </summary>
    public void OnInternalPurchase()
    {
        // The callback runs only when IAPManager reports a purchase.
        IAPManager.Instance.Buy(InternalPurchaseCallback);
    }
    private void InternalPurchaseCallback()
    {
        // OnPlay reads this flag and skips the banner once it is 1.
        PlayeData.SetInternalPurchase(1);
    }

}
