/*
 * Runs the final boss. It registers itself with the battle controller, rises and drops back on
 * enable, faces the player while one exists, and steps a small animator state machine every
 * Update. Health falling below 75, 50 and 25 percent of its starting value each triggers one
 * teleport to an unused point from the controller's position list. On death it either schedules
 * the win sequence or, in level type 4, cleans up directly. AttackSkill drops a ring skill at the
 * player's position.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MasterBoss : MonoBehaviour
{
    public enum FSMState
    {
        Appearance,
        Chase,
        Attack,
        SkillMove,
        Dead
    }
    private bool IsRisePos;
    public float RisePos = 5.5f;
    public float WhereaboutsPos = 2.7f;
    public GameObject Mat;

    public Material mat;
    public GameObject FazhangMat;
    public GameObject MaoziMat;

    public Animator animator;
    private FSMState currentState;


    private float MaxHp;
    private bool IsMoveSkill;

    /// <summary>
    /// Indices into MasterBossPos not yet visited; each teleport removes its index so a position is
    /// not reused.
    /// </summary>
    public List<int> Nums = new List<int>();
    /// <summary>
    /// Number of health thresholds crossed so far, from 0 to 3; each value waits only for the next
    /// threshold.
    /// </summary>
    private int num;
    Color color1;
    /// <summary>
    /// Ensures the death branch in Update runs only once.
    /// </summary>
    bool IsData;
    
    private void Awake()
    {
        BattleController._instance.BossLevelObj = gameObject;
        for (int i = 0; i < BattleController._instance.MasterBossPos.Count; i++)
        {
            Nums.Add(i);
        }
    }
    void Start()
    {
        BattleController._instance.LoadMat(FazhangMat, 3);
        BattleController._instance.LoadMat(MaoziMat, 4);
        // Health.Awake has already set the boss value, so this starting health becomes the maximum
        // for both progress displays and the threshold checks.
        MaxHp = GetComponent<Health>().Hp;
        BossPanel.MaxNumber = MaxHp;
        ExistencePanel.CopyMaxNumber= MaxHp;
        currentState = FSMState.Appearance;
    }
    private void OnEnable()
    {
        color1 = new Color(1, 0.5411765f, 0.0f, 1);
        mat.color = color1;
        num = 0;
        // Rising to RisePos starts the entrance; Update sees the height and tweens the boss back
        // down.
        transform.DOMove(new Vector3(transform.position.x, RisePos, transform.position.z), 0.5f);
    }
    void Update()
    {
        if (BattleController._instance.m_Player!=null)
        {
            transform.LookAt(new Vector3(BattleController._instance.m_Player.transform.position.x, transform.position.y, BattleController._instance.m_Player.transform.position.z));
        }
        

        float Hp = GetComponent<Health>().Hp;

        if (num == 0)
        {
            // With 15000 maximum health, teleports trigger below 11250, 7500 and 3750. A hit that
            // crosses two thresholds at once triggers the second teleport on the following frame.
            if (Hp < MaxHp * 0.75)
            {
                IsMoveSkill = true;
                num = 1;
            }
        }
        else if (num == 1)
        {
            if (Hp < MaxHp * 0.5)
            {
                IsMoveSkill = true;
                num = 2;
            }
        }
        else if(num==2)
        {
            if (Hp < MaxHp * 0.25)
            {
                IsMoveSkill = true;
                num = 3;
            }
        }

        // No skill move starts once health reaches zero.
        if (IsMoveSkill && Hp > 0)
        {
            currentState = FSMState.SkillMove;
            IsMoveSkill = false;
        }
        FSMUpdate();

        if (!IsData && GetComponent<Health>().Hp<=0)
        {
            IsData = true;
     
            if (BattleController.LevelType!=4)
            {
                currentState = FSMState.Dead;
                Invoke("Win", 0.2f);
            }
            else
            {
                currentState = FSMState.Dead;
                UpdateDeadState();
                UIManger._instance.ExistencePanel.GetComponent<ExistencePanel>().Progress.SetActive(false);
            }
        }

        // Reaching RisePos starts a 0.3 second drop to WhereaboutsPos. The check repeats on every
        // frame spent at or above that height.
        if (transform.position.y>= RisePos)
        {
            IsRisePos = true;
            transform.DOMove(new Vector3(transform.position.x, WhereaboutsPos, transform.position.z), 0.3f);
        }

        // The attack begins once the drop after a rise has ended exactly at WhereaboutsPos.
        if (transform.position.y == WhereaboutsPos && IsRisePos)
        {
            IsRisePos = false;
            currentState = FSMState.Attack;
        }
    }

    void FSMUpdate()
    {
        switch (currentState)
        {
            case FSMState.Appearance:
                UpdateAppearanceState();
                break;
            case FSMState.Chase:
                UpdateChaseState();
                break;
            case FSMState.SkillMove:
                UpdateSkillMoveState();
               
                break;
            case FSMState.Attack:
                UpdateAttackState();
                break;
            case FSMState.Dead:
                UpdateDeadState();
                break;
        }
    }

    //出现
    private void UpdateAppearanceState()
    {
        animator.SetInteger("BossState",0);
    }

    //追逐中
    private void UpdateChaseState()
    {
        animator.SetInteger("BossState",1);
    }

    //技能移动中
    private void UpdateSkillMoveState()
    {
        
        // Teleports within 0.1 seconds, and the state returns to Attack in the same step.
        FlashMove();

        animator.SetInteger("BossState",3);
        currentState = FSMState.Attack;

        
    }

    //攻击中
    private void UpdateAttackState()
    {
        if (BattleController._instance.m_Player==null)
        {
            currentState = FSMState.Chase;
            return;
        }


        animator.SetInteger("BossState",2);
    }

    //死亡状态
    private void UpdateDeadState()
    {
        // Stepped every frame while dead, so these calls repeat until the delayed destroy removes
        // the boss.
        BattleController._instance.LoadMat(Mat, 2);
        animator.SetInteger("BossState",4);
        Destroy(gameObject,1.5f);
        BattleController._instance.EnemyList.Remove(gameObject);
    }
    /// <summary>
    /// 攻击技能
    /// </summary>
    public void AttackSkill()
    {
        LoadSkill();
    }


    private void LoadSkill()
    {
        if (BattleController._instance.m_Player == null)
        {
            return;
        }
        GameObject Skill = Instantiate(Resources.Load<GameObject>("Enemy/Boss/MasterBossSkill"));
        // The skill lands at the player's horizontal position, at a fixed height of 2.58.
        var Playerpos = new Vector3(BattleController._instance.m_Player.transform.position.x, 2.58f, BattleController._instance.m_Player.transform.position.z);
        Skill.transform.position = Playerpos;

    }

    private void FlashMove()
    {
        Debug.Log("移动");
        // Needs an unused index to remain. With three thresholds, MasterBossPos must hold at least
        // three points, or Nums runs empty and the index fails.
        int Num = Random.Range(0, Nums.Count);
        transform.DOMove(BattleController._instance.MasterBossPos[Nums[Num]].position, 0.1f);
        Nums.Remove(Nums[Num]);
   
    }


    /// <summary>
    /// Invoked 0.2 seconds after death and skipped if the player has already failed. It clears the
    /// boss failure flag, shows the win panel, switches the camera, picks a dance index from 4 to
    /// 6, and advances the saved level. From level 41 up it also adds one existence pass.
    /// </summary>
    void Win()
    {
        if (BattleController._instance.IsFail)
        {
            return;
        }
        PlayeData.SetBossFailData(0);
        BattleController._instance.moveJoystick.enabled = false;
        UIManger._instance.WinPanel.SetActive(true);
        UIManger._instance.BossPanel.SetActive(false);

        BattleController._instance.IsWin = true;

        CameraShareScript.State = 4;
        BattleController._instance.DanceNum = Random.Range(4, 7);

        if (PlayeData.GetLevel()>=41)
        {
            PlayeData.SetExistenceNum(PlayeData.GetExistenceNum() + 1);
        }

 
        PlayeData.SetLevel(PlayeData.GetLevel() + 1);
    }
}
