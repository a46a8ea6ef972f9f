/*
 * Drives a stage of pre-placed enemies followed by boss waves. Start registers the children of
 * EnemyObj in BattleController.EnemyList, counts the child groups under Boss as waves, and sets
 * LevelType to 3, with MasterBossPos taken from BossPos, or to 0. It also starts an async A* scan
 * that reveals the UI. Once the first enemies are cleared, Update shows BossBrush. While
 * BattleController.IsBoss is set, it releases one boss group every 0.5 s and pulls the player
 * toward BossBrush. IsWin runs after the last group is released and every enemy is gone.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelControl : MonoBehaviour
{
    public Transform EnemyObj;
    public Transform Boss;//boss列表父物体
    public GameObject BossBrush;
    public GameObject PlayerPos;
    public Transform BossPos;
    bool IsMinMonster;
    bool IsLoadBoss;
    float BossTime;
    int BossIndex;//BOSS生成的编号
    int WaveNumber;//Boss波数
    bool IsBossBrush;
    ETCJoystick moveJoystick;//移动摇杆
    public int Type;//关卡类型
    void Awake()
    {
    }
    void Start()
    {
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
        StartCoroutine(StartScan());
        BattleController._instance.EnemyList.Clear();
        foreach (Transform item in EnemyObj)
        {
            BattleController._instance.EnemyList.Add(item.gameObject);
        }
        WaveNumber = Boss.childCount;
        if (Type == 3)
        {
            BattleController.LevelType = 3;
            BattleController._instance.MasterBossPos.Clear();
            for (int i = 0; i < BossPos.childCount; i++)
            {
                BattleController._instance.MasterBossPos.Add(BossPos.GetChild(i));
            }
        }
        else
        {
            BattleController.LevelType = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (BattleController._instance.IsBoss && BattleController._instance.m_Player != null)
        {
            // Only X and Z move toward BossBrush; each frame closes about deltaTime × 5 of the
            // remaining gap.
            Vector3 pos = new Vector3(BossBrush.transform.position.x, BattleController._instance.m_Player.transform.position.y, BossBrush.transform.position.z);
            BattleController._instance.m_Player.transform.position = Vector3.Lerp(BattleController._instance.m_Player.transform.position, pos, Time.deltaTime * 5);
        }
        // Latched so boss enemies refilling EnemyList don't undo the switch to the boss phase.
        if (BattleController._instance.EnemyList.Count == 0 && !IsMinMonster)
        {
            IsMinMonster = true;
        }
        if (IsMinMonster)
        {
            if (!IsLoadBoss)
            {
                if (!IsBossBrush)
                {
                    BossBrush.SetActive(true);
                    IsBossBrush = true;
                }
                if (BattleController._instance.IsBoss)
                {
                    // BossTime starts at 0, so the first group appears on the first frame IsBoss
                    // is set.
                    BossTime -= Time.deltaTime;
                    // Clearing IsBoss stops this block, so IsWin is scheduled once. With no Boss
                    // children, WaveNumber is 0 and the win follows as soon as the list is empty.
                    if (BossIndex == WaveNumber && BattleController._instance.EnemyList.Count == 0)
                    {
                        BattleController._instance.IsBoss = false;
                        Invoke("IsWin", 0.2f);
                    }
                    if (BossTime <= 0)
                    {
                        if (BossIndex < WaveNumber)
                        {
                            Boss.GetChild(BossIndex).gameObject.SetActive(true);
                            // A group's children join EnemyList individually, so the win waits for
                            // each one.
                            foreach (Transform item in Boss.GetChild(BossIndex))
                            {
                                BattleController._instance.EnemyList.Add(item.gameObject);
                            }
                            BossIndex += 1;
                            BossTime = 0.5f;
                        }
                    }

                }

            }

        }

        for (int i = 0; i < Boss.childCount; i++)//缩放boss位置
        {
            if (Boss.GetChild(i).gameObject.activeSelf)
            {
                Boss.GetChild(i).transform.DOScale(new Vector3(1, 1, 1), 1);
            }
        }
    }

    void IsWin()
    {
        if (BattleController._instance.IsFail)
        {
            return;
        }
        UIManger._instance.WinPanel.SetActive(true);
        UIManger._instance.BattlePanel.SetActive(false);
        BattleController._instance.IsWin = true;
        CameraShareScript.State = 4;
        BattleController._instance.DanceNum = UnityEngine.Random.Range(4, 7);
        IsLoadBoss = true;
        // Level 41 isn't advanced; every other level moves up by one.
        if (PlayeData.GetLevel() == 41)
        {
            PlayeData.SetLevel(41);
        }
        else
        {
            PlayeData.SetLevel(PlayeData.GetLevel()+1);
        }
    }

    private IEnumerator StartScan()
    {
        // ScanAsync yields progress steps. The block below runs on every step past 0.94, not just
        // once.
        foreach (var progress in AstarPath.active.ScanAsync())
        {
            if (progress.progress > 0.94f)
            {
                UIManger._instance.LoginPanel.SetActive(false);
                // Level 1 starts the battle directly. Later levels show the main panel, except in
                // LevelType 4, and open the guide when NoviceGuide is 0, or on level 4 with a
                // stage below 3, which resets the stage to 1.
                if (PlayeData.GetLevel() != 1)
                {
                    if (BattleController.LevelType != 4)
                    {
                        UIManger._instance.MainPanel.SetActive(true);
                    }
                   
                    if (PlayeData.GetNoviceGuide() == 0)
                    {
                        UIManger._instance.NoviceGuidePanel.SetActive(true);
                    }
                    else if (PlayeData.GetLevel() == 4 && PlayeData.GetNoviceGuide() < 3)
                    {
                        PlayeData.SetNoviceGuide(1);
                        UIManger._instance.NoviceGuidePanel.SetActive(true);
                    }
                    
                }
                else
                {
                    BattleController._instance.IsPlay = true;
                    UIManger._instance.BattlePanel.SetActive(true);
                }
            }
            yield return null;
        }
    }
}
