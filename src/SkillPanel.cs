/*
 * Runs the level-up skill picker. When enabled it pauses the game and rolls three distinct offers
 * from the unlocked pool. The player may re-roll once per opening by watching a rewarded video. A
 * SkillBut click writes the static SkillId, and OnChoiceSkill applies it to BattleController or
 * player state, restores Time.timeScale and closes the panel. IDs 0–3 set weapon types, while
 * higher IDs set flags, stack counters or spawn objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SkillPanel : MonoBehaviour
{
    /// <summary>
    /// 技能按钮，5暴击，6移动速度，7,旋风斩，8UAV，9地雷，10极冻自爆，11燃烧自爆，12手雷
    /// </summary>
    public List<Button> SkillBut;
    //技能介绍
    public Image Introduce;
    //技能ID
    public static int SkillId;

    //选择技能按钮动画
    public GameObject OnChoice;

    //间隔时间
    private float ChoiceTime = 2f;
    //标志位
    private float IntervalTime;
    //暂停取消标志
    private bool needToUnPause;
    //所有技能ID
    public List<int> Nums = new List<int>();

    //广告刷新面板
    public GameObject OnRefresh;

    //解锁技能数量
    private int SkillUnlockerNum;

    private int index;

    void Start()
    {
       
    }
    void Update()
    {

    }
    private void OnEnable()
    {
        // The unlocked count is raised to at least 5: a stored 3 gives 5 candidates (ids 0–4),
        // while a stored 8 gives ids 0–7.
        if (PlayeData.GetSkillUnlockerNum() <= 5)
        {
            SkillUnlockerNum = 5;
        }
        else
        {
            SkillUnlockerNum = PlayeData.GetSkillUnlockerNum();
            Debug.Log("=========================" + SkillUnlockerNum);
        }
        // The re-roll button is shown again on every opening, because a re-roll hides it.
        OnRefresh.SetActive(true);
        //播放升级界面的背景音乐
        AudioManager._instance.PlayLevelAudioClick();
        // 100 matches no handled id, so choosing before any button is clicked only unpauses and
        // closes the panel.
        SkillId = 100;
        //每个固定随机出来的技能
        StaticSkill();
        //暂停游戏
        needToUnPause = true;
        // Realtime is used because scaled time stops once timeScale is set to 0 on the next line.
        IntervalTime = Time.realtimeSinceStartup + ChoiceTime;
        Time.timeScale = 0;
    }
    /// <summary>
    /// 固定
    /// </summary>
    void StaticSkill()
    {
        // The pool is rebuilt from scratch, so a re-roll draws from the full unlocked set again.
        Nums.Clear();
        //将所有技能加载进来
        for (int i = 0; i < SkillBut.Count; i++)
        {
            // Clears the selection marks and the intro so that no earlier pick stays visible.
            SkillBut[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        Introduce.gameObject.SetActive(false);

        // Candidates are ids 0 to SkillUnlockerNum−1. Turret (4) and move speed (6) leave the pool
        // once their counter equals 2, and UAV (8) and mine (9) leave it once theirs equals 1.
        for (int i = 0; i < SkillUnlockerNum; i++)
        {
            if (i == 4)
            {
                if (BattleController._instance.TurretNumber != 2)
                {
                    Nums.Add(i);
                }
            }
            else if (i == 6)
            {
                if (BattleController._instance.MoveNumber != 2)
                {
                    Nums.Add(i);
                }
            }
            else if (i == 8)
            {
                if (BattleController._instance.UAVNumber != 1)
                {
                    Nums.Add(i);
                }
            }
            else if (i == 9)
            {
                if (BattleController._instance.MineNumber != 1)
                {
                    Nums.Add(i);
                }
            }
            else
            {
                Nums.Add(i);
            }
        }
        // Three draws without replacement. With Nums {0,1,2,3,4}, index 2 takes id 2 and removes
        // it, so the next draw picks from the 4 ids left. The pool needs at least three entries.
        for (int i = 0; i < 3; i++)
        {
            index = Random.Range(0, Nums.Count);
            SkillBut[i].image.sprite = Resources.Load<Sprite>("Skill/" + Nums[index]);
            SkillBut[i].GetComponent<SkillBut>().SkillID = Nums[index];
            // Remove by value drops the first match; ids in Nums are unique, so this removes the
            // drawn entry.
            Nums.Remove(Nums[index]);

        }
    }

    /// <summary>
    /// 刷新被动技能
    /// </summary>
    public void RefreshSkill()
    {
        //播放广告
        TopOnManager.Instance.showVideo(OnVideoCallBack);
    }
    /// <summary>
    /// 看完广告刷新
    /// </summary>
    private void OnVideoCallBack()
    {
        // Hiding the refresh button limits re-rolls to one until OnEnable shows it again.
        OnRefresh.SetActive(false);
        StartCoroutine(UpStaticSkill());
    }
    IEnumerator UpStaticSkill()
    {
        // yield return null still resumes on the next frame while timeScale is 0, so the re-roll
        // happens one frame after the video callback.
        yield return null;
        //技能技能
        StaticSkill();
    }
    /// <summary>
    /// 炮塔加载
    /// </summary>
    void LoadTurret()
    {
        // The turret spawns at the player's current position and is parented under LevelObj.
        GameObject g = Instantiate(Resources.Load<GameObject>("Turret/Turret"));
        g.transform.position = BattleController._instance.m_Player.transform.position;
        g.transform.SetParent(BattleController._instance.LevelObj.transform);
    }
    /// <summary>
    /// 无人机技能
    /// </summary>
    void LoadUAV()
    {
        //在角色上面添加
        Instantiate(Resources.Load<GameObject>("Skill/ButClick/UAV"));
    }
    /// <summary>
    /// 地雷加载
    /// </summary>
    void LoadMine()
    {
        BattleController._instance.LoadMine();
    }
    public void OnChoiceSkill()
    {
        //播放按钮点击音效
        AudioManager._instance.PlayButtonAudioClick();
        // Unpauses before the chosen skill is applied.
        Time.timeScale = 1;
        // IDs 0–3 become a weapon type of SkillId+1 (id 2 gives ArmsType 3). The first teammate
        // still on PuTong receives it.
        if (SkillId <= 3)
        {
            //人员按照顺序进行补缺
            for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
            {
                if (BattleController._instance.TeammateList[i].GetComponent<Teammate>().ArmsType == (int)ArmsName.PuTong)
                {
                    BattleController._instance.TeammateList[i].GetComponent<Teammate>().ArmsType = SkillId + 1;
                    ChoiceTime = 1;
                    OnChoice.SetActive(false);
                    this.gameObject.SetActive(false);
                    return;
                }
            }
            //如果人员技能都使用的情况下，开始选择角色
            if (BattleController._instance.m_Player.GetComponent<PlayerController>().ArmsType == (int)ArmsName.PuTong)
            {
                // The player branches do not return. They fall through to the later checks, which
                // match no id from 0 to 3, and then run the closing lines at the end.
                BattleController._instance.m_Player.GetComponent<PlayerController>().ArmsType = SkillId + 1;
                ChoiceTime = 1;
                OnChoice.SetActive(false);
                this.gameObject.SetActive(false);
            }
            else
            {
                //如果踢掉了两个人员,那么剩下的人员身上是同样的技能
                if (BattleController._instance.TeammateList.Count == 0)
                {
                    BattleController._instance.m_Player.GetComponent<PlayerController>().ArmsType = SkillId + 1;
                    ChoiceTime = 1;
                    OnChoice.SetActive(false);
                    this.gameObject.SetActive(false);
                }
                else if (Random.Range(0, 4) == 0)
                {
                   
                    BattleController._instance.m_Player.GetComponent<PlayerController>().ArmsType = SkillId + 1;
                    ChoiceTime = 1;
                    OnChoice.SetActive(false);
                    this.gameObject.SetActive(false);
                }
                else
                {
                    //队员随机进行选择
                    for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
                    {
                        BattleController._instance.TeammateList[Random.Range(0, BattleController._instance.TeammateList.Count)].GetComponent<Teammate>().ArmsType = SkillId + 1;
                        ChoiceTime = 1;
                        OnChoice.SetActive(false);
                        this.gameObject.SetActive(false);
                        return;
                    }
                }
            }
        }
        //=====================================================拳击技能,枪械技能，刀剑技能，自动炮
        //自动炮技能
        if (SkillId == 4)
        {
            // Each pick adds a turret; StaticSkill stops offering id 4 once TurretNumber equals 2.
            BattleController._instance.TurretNumber += 1;
            LoadTurret();
        }
        //=================================================================================
        //暴击
        if (SkillId == 5)
        {
            BattleController._instance.IsCriticalHit = true;
            // Critical-hit stacks grow by one per pick.
            BattleController._instance.CriticalHitIndex += 1;
        }
        //======================================================================
        //移动速度
        if (SkillId == 6)
        {
            float PlayerSpeed = BattleController._instance.m_Player.GetComponent<PlayerController>().moveSpeed;
            // Speed grows by 20% of its current value, so picks compound: 5 becomes 6, then 7.2.
            // MoveNumber equal to 2 removes id 6 from later offers.
            PlayerSpeed += PlayerSpeed * 0.2f;
            BattleController._instance.IsIncreaseMove = true;
            BattleController._instance.MoveNumber += 1;
            BattleController._instance.m_Player.GetComponent<PlayerController>().moveSpeed = PlayerSpeed;
        }
        //=============================================================================
        //旋风斩
        if (SkillId == 7)
        {
            BattleController._instance.m_Player.GetComponent<PlayerController>().IsOpenCycloneSkill = true;
        }
        //=============================================================================
        //UAV
        if (SkillId == 8)
        {
            // A single UAV pick sets UAVNumber to 1, which removes id 8 from later offers.
            BattleController._instance.UAVNumber += 1;
            LoadUAV();
        }
        //============================================================================
        //地雷
        if (SkillId == 9)
        {
            BattleController._instance.m_Player.GetComponent<PlayerController>().IsOpenMineSkill = true;
            // MineNumber equal to 1 likewise removes id 9 from later offers.
            BattleController._instance.MineNumber += 1;
            //地雷加载
            LoadMine();
        }
        //=============================================================================
        //极冻自爆
        if (SkillId == 10)
        {
            BattleController._instance.IsOpenFrozenSelfExplosion = true;
        }
        //================================================================================
        //燃烧自爆
        if (SkillId == 11)
        {
            BattleController._instance.IsOpenFlameSelfExplosion = true;
        }
        //手雷
        if (SkillId == 12)
        {
            // The grenade is loaded before its flag is set.
            BattleController._instance.LoadAntitankGrenade();
            BattleController._instance.IsOpenAntitankGrenade = true;
        }
        // ChoiceTime is reset to 1 here; the next OnEnable adds it to IntervalTime.
        ChoiceTime = 1;
        OnChoice.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
