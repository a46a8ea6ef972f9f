/*
 * Sets up a battle session and keeps its shared state. Awake spawns the player, fills in saved
 * level defaults, instantiates the current level prefab and registers the static _instance that
 * bullets, missiles and GeneratePos read. Start reads the timestamps saved by the previous
 * session. It uses them to open the offline-reward panel and to carry the 24-hour task countdown
 * across the time the game was closed, then ticks that countdown once a second. Update writes the
 * current time back every frame and moves the player to the level's spawn point once.
 * Initialization clears per-run flags and counters and reloads a level.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattleController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only while still null, so the first controller created keeps the slot.
    /// </summary>
    public static BattleController _instance;
    
    public GameObject Login;
    public GameObject m_Player;
    public List<GameObject> TeammateList;
    public List<GameObject> EnemyList;
    public List<Transform> MasterBossPos;
    public GameObject LevelObj;
    public int Group;
    public bool IsWin;
    public bool IsFail;
    public bool IsBoss;
    public bool IsBossLevel;
    public GameObject BossLevelObj;

    public ETCJoystick moveJoystick;

    /// <summary>
    /// One-shot flag for Update's spawn placement; Initialization clears it so the player is moved
    /// again in the next level.
    /// </summary>
    private bool IsPos;
    public int DanceNum = 4;

    public bool IsCriticalHit;
    public int CriticalHitIndex;
    public bool IsIncreaseMove;
    public int MoveNumber;
    public bool IsOpenFlameSelfExplosion;
    public bool IsOpenFrozenSelfExplosion;

    public int TurretNumber;
    public int UAVNumber;
    public int MineNumber;

    public bool IsPlay;

    public bool IsRewardLevel;

    public bool IsCloseShock;


    public static int LevelType = 0;//0主城 1炼狱 2战场

    //手雷
    public bool IsOpenAntitankGrenade;
    public int AntitankGrenadeNum;



    //离线
    private DateTime today;
    private DateTime lastDay;
    private int IntervalTime; //时间间隔秒
    /// <summary>
    /// 86400 seconds, which is 24 hours; the value the daily task countdown starts or resets to.
    /// </summary>
    private float TaskTimeSpend = (3600*24); //任务倒计时时间
    private bool IsOffLine;

    public int CurrIndex;

     //每日任务
    private DateTime Task_today;        // 当前时间
    private DateTime Task_lastDay;      // 记录上次时间
    private int Task_IntervalTime; //时间间隔秒

    /// <summary>
    /// Seconds left on the task countdown; startTime decrements it and derives hour and minute from
    /// it.
    /// </summary>
    public float timeSpend;//倒计时
    public int hour, minute;
    private int second;
    public bool IsTaskRefresh;
    void Awake()
    {
        LoadPlayer();
        if (PlayeData.GetLevel() == 0)
        {
            PlayeData.SetLevel(1);
        }
        // A zero chapter marker means fresh save data. It becomes 1 so that SetLevelDisplay treats
        // level 1 as a chapter start, and a level event is logged.
        if (PlayeData.GetNextLevelNum() == 0)
        {
            PlayeData.SetNextLevelNum(1);
            TdScenes.event_lv(0, "关卡" + PlayeData.GetLevel(), "");
        }
        // LoadLevel already calls SetLevelDisplay when the immortality count is zero, so the later
        // call below finds the marker moved on and changes nothing.
        LoadLevel(0, PlayeData.GetLevel());
        if (_instance == null)
        {
            _instance = this;
        }
        if (PlayeData.GetExistenceNum() == 0)
        {
            SetLevelDisplay();
        }

        // A task array of length 1 is treated as uninitialised and replaced with 8 slots, indices
        // 0 to 7, as used by RefreshTaskTarget.
        if (PlayeData.GetTaskTargetData().Length == 1)
        {
            PlayeData.SetTaskTargetData(new int[8]);
        }

        // A stored countdown of zero is treated as unset and starts a full 24 hours.
        if (PlayeData.GetTimeTaskCountDown() == 0)
        {
            PlayeData.SetTimeTaskCountDown(TaskTimeSpend);
        }
        for (int i = 0; i < PlayeData.GetTaskTargetData().Length; i++)
        {
        }
    }

    void Start()
    {
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
        // Both readers use the timestamps stored by the previous session; they run in Start,
        // before the first Update overwrites those values with the current time.
        OfflineRevenue();
        TaskCountDown();
        timeSpend =PlayeData.GetTimeTaskCountDown();
        // Subtracting the seconds since the last saved time keeps the countdown running while the
        // game is closed, e.g. 5000 stored and 1200 seconds away gives 3800. Task_IntervalTime
        // stays 0 when no time was saved.
        timeSpend = timeSpend- Task_IntervalTime;
        StartCoroutine(startTime());
    }

    void Update()
    {
        Task_today = DateTime.Now;//获取当前时间
        // Saving every frame leaves the stored time at the moment the game last ran, which the
        // next session's Start compares against.
        PlayeData.SetTimeTaskNowData(Task_today.ToString());
        today = DateTime.Now;//获取当前时间
        PlayeData.SetTimeNowData(today.ToString());
        // Waits until both the player and a level exist, then snaps the player to the level's
        // PlayerPos once.
        if (!IsPos&& m_Player != null && LevelObj != null)
        {
            m_Player.transform.position = LevelObj.GetComponent<LevelControl>().PlayerPos.transform.position;
            IsPos = true;
        }
    }
    //1 队友 2 死亡 3 将领 4 迷彩
    public void LoadMat(GameObject Mat, int Id)
    {
        Material[] mat;
        // Ids 3 and 4 append a suffix from 1 to 3, because the int Random.Range excludes its upper
        // bound (e.g. "Fazhang2"). Any other Id reuses the MatName left by the previous call. The
        // renderer's materials become a single-element array loaded from Resources/Material.
        if (Id == 1)
        {
            MatName = "TeammateMat";
        }
        else if (Id == 2)
        {
            MatName = "DeathMat";
        }
        else if (Id == 3)
        {
            MatName= "Fazhang";
            int index= UnityEngine.Random.Range(1, 4);
            MatName = MatName + index.ToString();
        }
        else if (Id == 4)
        {
            MatName = "Maozi";
            int index = UnityEngine.Random.Range(1, 4);
            MatName = MatName + index.ToString();
        }
        mat = new Material[] { Resources.Load("Material/" + MatName) as Material };
        Mat.GetComponent<SkinnedMeshRenderer>().materials = mat;

    }

   

    /// <summary>
    /// Moves the chapter marker only when the current level equals NextLevelNum. Level 1 advances
    /// it by 5 (to 6) and sets the display index to 0. Later chapter starts advance it by 6 and
    /// bump the index, e.g. level 6 gives next 12 and index 1.
    /// </summary>
    void SetLevelDisplay()
    {
       
            if (PlayeData.GetLevel() == PlayeData.GetNextLevelNum())
            {
                if (PlayeData.GetLevel() != 1)
                {
                    PlayeData.SetLevelDisplayIndex(PlayeData.GetLevelDisplayIndex() + 1);
                    PlayeData.SetNextLevelNum(PlayeData.GetNextLevelNum() + 6);
                }
                else
                {
                    PlayeData.SetNextLevelNum(PlayeData.GetNextLevelNum() + 5);
                    PlayeData.SetLevelDisplayIndex(0);
                }
                Debug.Log("下一章节开始关卡" + PlayeData.GetNextLevelNum() + "关卡索引值" + PlayeData.GetLevelDisplayIndex());
            }
        
       

    }

    /// <summary>
    /// 主线的Type为0
    /// 副本的Type为1
    /// </summary>
    /// <param name="Type"></param>
    public void LoadLevel(int Type, int LevelNum)
    {

        // With a positive immortality count, main-line loads ignore LevelNum and pick prefab 42,
        // 43 or 44; copy loads (Type 1) keep LevelNum.
        if (PlayeData.GetExistenceNum() > 0 && Type != 1)//永生次数大于0 且不是副本
        {
            LevelNum = UnityEngine.Random.Range(42, 45);
        }
        if (LevelNum == 1)
        {
            CameraShareScript.State = 2;
        }
        else
        {
            CameraShareScript.State = 1;
        }
        Login.SetActive(true);
        if (Type == 0)
        {
            Path = "Level/";
        }
        else
        {
            Path = "Level/Copy/";
        }
        // Loads a prefab such as "Level/7" or "Level/Copy/7". The instance is named by its number
        // and becomes LevelObj, which Update uses for spawn placement and Initialization later
        // destroys.
        GameObject obj = Instantiate(Resources.Load<GameObject>(Path + LevelNum));

        obj.name = LevelNum.ToString();
        LevelObj = obj;
        if (PlayeData.GetExistenceNum() == 0)
        {
            SetLevelDisplay();
        }

    }

    /// <summary>
    /// 加载玩家
    /// </summary>
    public void LoadPlayer()
    {
        GameObject obj = Resources.Load<GameObject>("Player");
        m_Player = Instantiate(obj);
    }

   


    public void LoadMine()
    {
        GameObject mine = GameObject.Instantiate(Resources.Load<GameObject>("Skill/ButClick/Mine"));
        mine.transform.position = m_Player.transform.position;
        // Parenting under LevelObj makes the mine go away when Initialization destroys the level.
        mine.transform.SetParent(LevelObj.transform);
    }

    public void LoadAntitankGrenade()
    {
        GameObject.Instantiate(Resources.Load<GameObject>("Skill/ButClick/AntitankGrenade"));
        AntitankGrenadeNum++;
    }

    private string MatName;
    private string Path;


    //离线收益
    void OfflineRevenue()
    {
        if (PlayeData.GetTimeNowData() != "")
        {
            lastDay = DateTime.Parse(PlayeData.GetTimeNowData());
            // GetSubMinutes truncates, so 9 min 59 s counts as 9 and opens nothing; from 10
            // minutes on, the panel opens with the elapsed minutes.
            if (GetSubMinutes(lastDay, DateTime.Now) >=10)
            {
                IsOffLine = true;
                IntervalTime = GetSubMinutes(lastDay, DateTime.Now);
                UIManger._instance.OfflineRevenuePanel.SetActive(true);
                UIManger._instance.OfflineRevenuePanel.GetComponent<OfflineRevenue>().IsOfflineRevenue = true;
                UIManger._instance.OfflineRevenuePanel.GetComponent<OfflineRevenue>().OfflineTime = IntervalTime;
            }
        }
    }

    void TaskCountDown()
    {
        if (PlayeData.GetTimeTaskNowData() != "")
        {
            Task_lastDay = DateTime.Parse(PlayeData.GetTimeTaskNowData());
            Debug.Log("上次时间" + Task_lastDay);
            // Absolute seconds since the stored task timestamp, which Start subtracts from the
            // resumed countdown.
            Task_IntervalTime = GetSubSeconds(Task_lastDay, DateTime.Now);
            Debug.Log("间隔时间" + Task_IntervalTime);
        }
    }
    public void ResetTimeTask()
    {
        // Clears the stored task timestamp and countdown and stores a fresh 24 hours. Zeroing
        // Task_IntervalTime stops a later reading from subtracting the old elapsed time.
        PlayerPrefs.DeleteKey(PlayeData.TimeTaskNowData);
        PlayerPrefs.DeleteKey(PlayeData.TimeTaskCountDown);
        PlayeData.SetTimeTaskCountDown(TaskTimeSpend);
        Task_IntervalTime = 0;
    }
    public IEnumerator startTime()
    {
        // Ends after the tick that reaches zero, which sets IsTaskRefresh and clamps timeSpend to
        // 0. The remaining time is saved every second, and e.g. 3725 s yields hour 1, minute 2,
        // second 5.
        while (timeSpend > 0|| !IsTaskRefresh)
        {
            yield return new WaitForSeconds(1);
            timeSpend--;
            if (timeSpend <= 0)
            {              
                            IsTaskRefresh = true;
                            timeSpend = 0;
            }
            hour = (int)(timeSpend / 3600);
            minute = ((int)timeSpend - hour * 3600) / 60;
            second = (int)timeSpend - hour * 3600 - minute * 60;
            PlayeData.SetTimeTaskCountDown(timeSpend);
        }
    }

    /// <summary>
    /// 获取时间间隔
    /// </summary>
    /// <param name="startTimer">开始时间</param>
    /// <param name="endTimer">结束时间</param>
    /// <returns></returns>
    public int GetSubSeconds(DateTime startTimer, DateTime endTimer)
    {
        System.TimeSpan startTimerTicks = new System.TimeSpan(startTimer.Ticks);
        System.TimeSpan endTimerTicks = new System.TimeSpan(endTimer.Ticks);

        //结束日期-开始日期的时间间隔
        System.TimeSpan subtractTime = endTimerTicks.Subtract(startTimerTicks).Duration();
        // Duration makes the gap absolute, so argument order doesn't matter; the int cast drops
        // fractions, e.g. 90.9 s becomes 90.
        return (int)subtractTime.TotalSeconds;
    }

    /// <summary>
    /// 获取时间间隔
    /// </summary>
    /// <param name="startTimer">开始时间</param>
    /// <param name="endTimer">结束时间</param>
    /// <returns></returns>
    public int GetSubMinutes(DateTime startTimer, DateTime endTimer)
    {
        System.TimeSpan startTimerTicks = new System.TimeSpan(startTimer.Ticks);
        System.TimeSpan endTimerTicks = new System.TimeSpan(endTimer.Ticks);

        //结束日期-开始日期的时间间隔
        System.TimeSpan subtractTime = endTimerTicks.Subtract(startTimerTicks).Duration();
        // Same absolute gap, truncated to whole minutes, e.g. 125 s becomes 2.
        return (int)subtractTime.TotalMinutes;
    }





    /// <summary>
    /// Progress slots: type 0 feeds slots 0 and 6, 2 feeds 2 and 4, 3 feeds 3 and 5, 1 feeds 1, and
    /// 7 adds GoldNum to 7. A slot holding 999999 is never changed. Each slot counts its own value
    /// + 1. Other types change nothing but still save.
    /// </summary>
    public void RefreshTaskTarget(int Type,int GoldNum=0)
    {
        // Indexes slots up to 7, which Awake provides when it finds a single-element array; the
        // changed array is written back through SetTaskTargetData.
        int[] taskData= PlayeData.GetTaskTargetData();
        if (Type == 0)
        {
            if (taskData[0] != 999999)
            {
                taskData[0] += 1;
            }
            if (taskData[6] != 999999)
            {
                taskData[6] += 1;
            }
        }
        else if (Type == 1)
        {
            if (taskData[1] != 999999)
            {
                taskData[1] += 1;
            }

        }
        else if (Type == 2)
        {
            if (taskData[2] != 999999)
            {
                taskData[2] += 1;
            } 
            if (taskData[4] != 999999)
            {
                taskData[4] += 1;
            }
        }
        else if(Type==3)
        {
            if (taskData[3] != 999999)
            {
                taskData[3] += 1;
            }
            if (taskData[5] != 999999)
            {
                taskData[5] += 1;
            }
        }
        else if (Type == 7)
        {
            if (taskData[7] != 999999)
            {
                taskData[7] += GoldNum;
            }
        }

        PlayeData.SetTaskTargetData(taskData);
    }

    //关卡读档初始化
    public void Initialization(int type, int num)
    {
        // Resets time scale to normal speed before the reload.
        Time.timeScale = 1;
        // Destroys every formation slot GeneratePos created. The list is cleared and its index
        // reset further down so the next layout starts empty.
        for (int i = 0; i < GeneratePos._instance.ObjList.Count; i++)
        {
            GameObject.Destroy(GeneratePos._instance.ObjList[i]);
        }
        LevelType = 0;
        CriticalHitIndex = 0;
        IsPlay = false;
        IsCriticalHit = false;
        IsIncreaseMove = false;
        IsOpenFlameSelfExplosion = false;
        IsOpenFrozenSelfExplosion = false;
        IsOpenAntitankGrenade = false;
        IsPos = false;
        IsFail = false;
        IsRewardLevel = false;
        MoveNumber = 0;
        TurretNumber = 0;
        UAVNumber = 0;
        MineNumber = 0;
        GeneratePos._instance.index = 0;
        Group = 0;
        TeammateList.Clear();
        EnemyList.Clear();
        RewardLevel.IsRewardLevel = false;
        GeneratePos._instance.ObjList.Clear();
        
        // The player is detached before LevelObj is destroyed, so it can't go down with the level.
        // It is parked at (50, 50, 50) until Update moves it to the new PlayerPos, because IsPos
        // was cleared.
        m_Player.transform.SetParent(null);
        m_Player.GetComponent<PlayerController>().animator.SetInteger("State", 0);
        m_Player.GetComponent<PlayerController>().EffectWin.SetActive(false);
        m_Player.transform.position = new Vector3(50, 50, 50);
        IsWin = false;
        IsBoss = false;
        Destroy(LevelObj);
        LoadLevel(type, num);

    }
}
