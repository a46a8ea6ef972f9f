/*
 * Runs a wave-based survival level. Start lays a grid of spawn-point objects under EnemyObj_1 and
 * sets BattleController.LevelType: 1 when Type is 0, otherwise 4, in which case it also loads a
 * teammate and registers every grid point as a MasterBossPos. While the battle is in play, Update
 * picks random grid points relative to the player to spawn teammates and enemies, one per frame at
 * most. It advances WaveNum once a wave's quota is spawned and the enemy list is empty, and calls
 * Win after the last wave. Win records progress in PlayeData. The public static counters are reset
 * in Awake.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExistenceLevel : MonoBehaviour
{
    //关卡类型
    public int Type;
    public static ExistenceLevel _instance;
    public Transform EnemyObj;//标记生成怪物位置
    public Transform Teammate;//标记生成队友位置
    public Transform EnemyObj_1;//标记生成三个路线的生成点
    public List<GameObject> pos;//路线生成点
    public int RefreshDistance = 10;//标记一定距离刷新生成点
    public float delayTime = 5;//生成队友间隔时间

    public int TeammateNumber = 25;//队友数量
    public int EnemyNumber = 20;//同一时间场上怪物数量

    public int WaveEnemyNumber = 50;//每一波怪物数量
    public int WaveNumber = 10;//总波数
    public int WaveNum = 1;//当前波数
    /// <summary>
    /// Indexed by WaveNum - 1, so in the default path it needs at least WaveNumber entries; index 2
    /// is overwritten when ExistenceNum is above zero.
    /// </summary>
    public List<int> EnemyTypeNum = new List<int>();//怪物类型数量  怪物类型 1.小怪物 2.大怪物 3.BOSS

    private int index;//计数
    private int total;//路线生成点总数
    private int Xpos_1;
    public List<int> EnemyType = new List<int>();//怪物出生类型波1为怪物类型 1.小怪物 2.大怪物 3.BOSS
    public int Transverse;//横向生成点范围
    public int Vertical;//纵向生成点范围

    public int Xpos;//三个路线生成点开始位置x轴
    public int Zpos;//三个路线生成点开始位置z轴
    public int interval;//各个生成点间隔多少米
    public List<GameObject> TeammateListPos = new List<GameObject>();
    public List<GameObject> EnemyListPos = new List<GameObject>();
    /// <summary>
    /// Spawning is two-phase: with no stored position, LoadTeammate or LoadEnemy only picks one,
    /// and the next frame's call spawns there and clears it.
    /// </summary>
    bool IsLoadTeammate;
    bool IsLoadEnemy;
    Transform EnemyPos;//临时怪物生成点
    Transform TeammatePos;//临时队友生成点

    public static int TeammateNum;//队友数量
    int LoadEnemyNum = 0;//生产过的怪物数量
    public static int EnemyDeadNumber;//死亡怪物数量
    bool iswin;
    public static int ExistenceIndex;
    public GameObject ExistenceMat;
    GameObject go;
    bool IsBoss;
    int enemyindex;
    public int EnemyNum;
    public int Enemy_Type;
    string Path;
    Material[] materials;
    private void Awake()
    {
        // Clearing _instance first makes the null check always pass, so the most recently awoken
        // instance becomes _instance.
        _instance = null;
        if (ExistenceLevel._instance == null)
        {
            ExistenceLevel._instance = this;
        }
        EnemyDeadNumber = 0;
        TeammateNum = 0;
    }
    void Start()
    {
        // Replaces the wave settings for repeat runs: 30 enemies per wave, 3 waves and
        // EnemyTypeNum[2] = 4, each raised by ExistenceNum. E.g. ExistenceNum 2 gives 32 per wave,
        // 5 waves and a count of 6. EnemyTypeNum needs at least three entries.
        if (PlayeData.GetExistenceNum() > 0&&Type!=1)
        {
            LoadMat();
            WaveEnemyNumber = 30;
            WaveNumber = 3;
            EnemyTypeNum[2] = 4;
            WaveEnemyNumber = PlayeData.GetExistenceNum() + WaveEnemyNumber;
            WaveNumber = PlayeData.GetExistenceNum() + WaveNumber;
            EnemyTypeNum[2] = PlayeData.GetExistenceNum() + EnemyTypeNum[2];
        }
        Xpos_1 = Xpos;
        // Integer division; e.g. Transverse 30, Vertical 20, interval 5 gives 6 × 4 = 24 points.
        // An interval of 0 throws DivideByZeroException.
        int Total_Transverse = Transverse / interval;
        int Total_Vertical = Vertical / interval;
        total = Total_Transverse * Total_Vertical;
        // Xpos steps left before each placement, and the row wrap happens before placing. With 6
        // per row, the first row holds 5 points from Xpos - 5 to Xpos - 25, and the sixth lands at
        // the start X one row back. Start changes the Xpos and Zpos fields themselves.
        for (int i = 0; i < total; i++)
        {
            index += 1;
            Xpos -= interval;
            if (index == Total_Transverse)
            {
                Xpos = Xpos_1;
                Zpos -= interval;
                index = 0;
            }
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Level/Pos"));
            go.transform.position = new Vector3(Xpos, 2.74f, Zpos);
            go.transform.SetParent(EnemyObj_1);
            pos.Add(go);
        }
        if (Type == 0)
        {
            BattleController.LevelType = 1;
        }
        else
        {
            UIMainPanel._instance.LoadTeammate();
            BattleController.LevelType = 4;
            BattleController._instance.MasterBossPos.Clear();
            for (int i = 0; i < pos.Count; i++)
            {
                BattleController._instance.MasterBossPos.Add(pos[i].transform);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Outside active play, nothing below runs: no waves, spawning or win check.
        if (BattleController._instance.IsPlay && !BattleController._instance.IsFail && !BattleController._instance.IsWin)
        {
            UIManger._instance.ExistencePanel.SetActive(true);
        }
        else
        {
            return;
        }

        // iswin is set before Invoke, so Win is scheduled only once.
        if (WaveNum > WaveNumber && !iswin)
        {
            iswin = true;
            Invoke("Win", 0.2f);
        }

        if (iswin)
        {
            return;
        }
        // A wave ends when every spawned enemy is gone and LoadEnemyNum has reached the wave
        // quota. The UI counter stops at WaveNumber while WaveNum goes one past it, which triggers
        // Win on a later frame.
        if (BattleController._instance.EnemyList.Count == 0 && LoadEnemyNum == WaveEnemyNumber)
        {
            if (WaveNum <= WaveNumber)
            {
                if (Type == 1)
                {
                    BattleController._instance.RefreshTaskTarget(3, 0);
                }
                WaveNum += 1;
                if (ExistencePanel.UIWaveNum < WaveNumber)
                {
                    ExistencePanel.UIWaveNum += 1;
                }
            }
            EnemyDeadNumber = 0;
            LoadEnemyNum = 0;
            Debug.Log("当前波数" + WaveNum);
        }
        delayTime -= Time.deltaTime;
        // After firing, the timer is reset to 2 seconds, not to its initial value. While the
        // teammate cap is reached, it stays at or below zero and the cap is checked again every
        // frame.
        if (delayTime <= 0)
        {
            if (BattleController._instance.TeammateList.Count + ExistenceLevel.TeammateNum < TeammateNumber)
            {
                IsLoadTeammate = true;
                delayTime = 2;
            }
        }

        // IsLoadTeammate stays true until LoadTeammate actually places a teammate, so a frame that
        // only picks a position retries on the next.
        if (IsLoadTeammate)
        {
            LoadTeammate();
        }
        if (BattleController._instance.EnemyList.Count < EnemyNumber && !iswin)
        {
            IsLoadEnemy = true;
        }
        else
        {
            IsLoadEnemy = false;
        }
        if (IsLoadEnemy && LoadEnemyNum < WaveEnemyNumber)
        {
            LoadEnemy();
        }
    }

    void Win()
    {
        // A failure recorded during the 0.2 s Invoke delay cancels the win.
        if (BattleController._instance.IsFail)
        {
            return;
        }
        Time.timeScale = 1;
        ExistenceLevel.TeammateNum = 0;
        BattleController._instance.moveJoystick.enabled = false;
        iswin = true;
        UIManger._instance.WinPanel.SetActive(true);
        UIManger._instance.ExistencePanel.SetActive(false);
        UIManger._instance.SkillPanel.SetActive(false);
        BattleController._instance.IsWin = true;
        CameraShareScript.State = 4;
        BattleController._instance.DanceNum = UnityEngine.Random.Range(4, 7);
        ExistenceIndex = 1;
        // ExistenceNum grows only from level 41 on.
        if (PlayeData.GetLevel() >= 41)
        {
            PlayeData.SetExistenceNum(PlayeData.GetExistenceNum() + 1);
        }
        if (BattleController.LevelType == 4)
        {
            // int.Parse throws FormatException if LevelObj's name isn't numeric. Only the newest
            // copy unlocks: CopyNum 1–5 map to skill unlock values 8, 9, 10, 12 and 13, and then
            // CopyNum advances.
            if (int.Parse(BattleController._instance.LevelObj.name) == PlayeData.GetCopyNum())
            {
                if (PlayeData.GetCopyNum() == 1)
                {
                    PlayeData.SetSkillUnlockerNum(8);
                }
                else if (PlayeData.GetCopyNum() == 2)
                {
                    PlayeData.SetSkillUnlockerNum(9);
                }
                else if (PlayeData.GetCopyNum() == 3)
                {
                    PlayeData.SetSkillUnlockerNum(10);
                }
                else if (PlayeData.GetCopyNum() == 4)
                {
                    PlayeData.SetSkillUnlockerNum(12);
                }
                else if (PlayeData.GetCopyNum() == 5)
                {
                    PlayeData.SetSkillUnlockerNum(13);
                }
                PlayeData.SetCopyNum(PlayeData.GetCopyNum() + 1);
            }
        }
        else
        {
            PlayeData.SetLevel(PlayeData.GetLevel()+1);
        }
    }
    private void LoadTeammate()//加载队友
    {
        if (TeammatePos != null)
        {
            AudioManager._instance.PlayLoadTeammateAudioClick();
            // The teammate starts at scale 0.1 and DOTween grows it to 1 over 0.5 s; the pooled
            // Nova effect sits at y = 3, tilted -90° on X.
            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Player _1"));
            Vector3 pos = TeammatePos.position;
            pos.y = 3;
            GameObject go1 = PoolControl.Instance.Spawn("Effect/Nova", TeammatePos);
            go1.transform.localEulerAngles = new Vector3(-90, 0, 0);
            go1.transform.position = pos;
            go.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            go.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
            go.transform.position = TeammatePos.position;
            go.transform.SetParent(Teammate);
            IsLoadTeammate = false;
            // Clearing TeammatePos makes the next teammate choose a fresh point.
            TeammatePos = null;
            ExistenceLevel.TeammateNum += 1;
        }
        else
        {
            UpdateTeammatePos();
        }
    }
    void LoadEnemy()
    {
        if (EnemyPos != null)
        {
            // In repeat runs, EnemyNum is reloaded only on wave 3 and Enemy_Type isn't read.
            // Otherwise both come from the lists at WaveNum - 1.
            if (PlayeData.GetExistenceNum() > 0 && Type != 1)
            {
                if (WaveNum == 3)
                {
                    EnemyNum = EnemyTypeNum[WaveNum - 1];
                }
            }
            else
            {
                EnemyNum = EnemyTypeNum[WaveNum - 1];
                Enemy_Type = EnemyType[WaveNum - 1];
            }
            if (PlayeData.GetExistenceNum() > 0 && Type != 1)
            {
                if (EnemyNum == 0)
                {
                    Path = "Enemy/Existence/Enemy1_1";
                }
                else
                {
                    Path = "Enemy/Existence/Enemy3_1";
                }
            }
            else
            {
                // A special type is used only while its count is above zero; once it is spent, or
                // for any other type, the plain Enemy1_1 prefab is used. Type 3 also opens the
                // copy-progress display.
                if (Enemy_Type == 1 && EnemyNum != 0)
                {
                    Path = "Enemy/Existence/Enemy3_1";
                }
                else if (Enemy_Type == 2 && EnemyNum != 0)
                {
                    Path = "Enemy/Existence/Enemy2_1";
                }
                else if (Enemy_Type == 3 && EnemyNum != 0)
                {
                    ExistencePanel.AppearanceTime = 0;
                    ExistencePanel.IsOpenCopyProgress = true;
                    Path = "Enemy/Master/MasterBoss";
                }
                else
                {
                    Path = "Enemy/Existence/Enemy1_1";
                }
            }

            // The decremented count is written back so later spawns see it. E.g. a wave with
            // EnemyType 2 and count 3 spawns three Enemy2_1, then Enemy1_1 for the rest of the
            // wave.
            if (EnemyNum > 0)
            {
                EnemyNum -= 1;
                if (PlayeData.GetExistenceNum() > 0 && Type != 1)
                {
                    EnemyTypeNum[2] = EnemyNum;
                }
                else
                {
                    EnemyTypeNum[WaveNum - 1] = EnemyNum;
                }

            }
            go = Resources.Load<GameObject>(Path);
            GameObject go1 = GameObject.Instantiate(go);
            go1.transform.position = EnemyPos.position;
            go1.transform.SetParent(EnemyObj);
            // Added to EnemyList, whose count drives both the wave-end check and the EnemyNumber
            // cap in Update.
            BattleController._instance.EnemyList.Add(go1);
            EnemyPos = null;
            LoadEnemyNum++;
        }
        else
        {
            UpdateEnemyPos();
        }
    }


    private void UpdateTeammatePos()//更新队友生成位置
    {
        if (BattleController._instance.m_Player != null)
        {
            TeammateListPos.Clear();
            for (int i = 0; i < pos.Count; i++)
            {
                if (pos[i] != null)
                {
                    // Keeps points in a ring between 4 units and RefreshDistance from the player.
                    // If the ring is empty, TeammatePos stays null and the next frame tries again.
                    if (Vector3.Distance(BattleController._instance.m_Player.transform.position, pos[i].transform.position) < RefreshDistance && Vector3.Distance(BattleController._instance.m_Player.transform.position, pos[i].transform.position) > 4)
                    {
                        TeammateListPos.Add(pos[i]);
                    }
                }
            }
            // Random.Range with ints excludes the upper bound, and on an empty list it returns 0,
            // which the Count check guards.
            int index = UnityEngine.Random.Range(0, TeammateListPos.Count);
            if (TeammateListPos.Count > 0 && TeammateListPos[index] != null)
            {
                TeammatePos = TeammateListPos[index].transform;
            }
        }
    }

    private void UpdateEnemyPos()//更新怪物生成位置
    {
        if (BattleController._instance.m_Player != null)
        {
            EnemyListPos.Clear();
            for (int i = 0; i < pos.Count; i++)
            {
                if (pos[i] != null)
                {
                    // Enemies only use points farther than RefreshDistance, so they never appear
                    // next to the player.
                    if (Vector3.Distance(BattleController._instance.m_Player.transform.position, pos[i].transform.position) > RefreshDistance)
                    {
                        EnemyListPos.Add(pos[i]);
                    }
                }
            }
            if (EnemyListPos.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, EnemyListPos.Count);
                EnemyPos = EnemyListPos[index].transform;
            }
        }
    }

    private void UpdatePos()//更新生成位置
    {
        if (pos == null)
        {
            return;
        } 
        float minDistanceSqr = Mathf.Infinity; // 初始化
        foreach (GameObject item in pos)
        {
            if (item != null)
            {
                Vector3 diff = item.transform.position -  BattleController._instance.m_Player.gameObject.transform.position;
                float distSqr = diff.sqrMagnitude;
                if (distSqr < minDistanceSqr)
                {
                    if (Vector3.Distance(item.transform.position, BattleController._instance.m_Player.gameObject.transform.position) < 10)
                    {
                        TeammatePos = item.transform;
                    }
                    minDistanceSqr = distSqr;
                }
            }

        }
    }

    /// <summary>
    /// 加载材质
    /// </summary>
    void LoadMat()
    {
        // Random.Range(1, 7) yields 1 to 6. Parents named "30" or "31" get a second material as
        // well. A GameObject without a parent throws here.
        var num = UnityEngine.Random.Range(1, 7);
        if (gameObject.transform.parent.name=="30"|| gameObject.transform.parent.name == "31")
        {
             materials = new Material[2] { Resources.Load("Material/Existence" + num) as Material, Resources.Load("Material/Existence_cebian") as Material };
        }
        else
        {
            materials = new Material[1] { Resources.Load("Material/Existence" + num) as Material};
        }
        ExistenceMat.GetComponent<MeshRenderer>().materials = materials;
    }
}
