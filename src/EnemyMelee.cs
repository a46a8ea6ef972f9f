/*
 * Drives a melee enemy through a seek, chase, attack and dead state machine. The machine is
 * stepped in FixedUpdate while the battle is playing, steers through the A* pathfinding
 * components, and signals the animator through the integer "EnemyState". Start scales damage from
 * the enemy type and from the saved level or copy count. Update chooses targets: ordinary enemies
 * take the nearest teammate or the player, while boss enemies take a random teammate and walk
 * themselves. Enemies sharing the battle's current group number switch to chasing together, and a
 * cyclone flag pushes the enemy backwards briefly.
 */
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMelee : MonoBehaviour
{
    public int Type;
    public int EnemyGroup;
    public Transform Target;
    public Transform Dor;
    AIDestinationSetter Aid;
    AIPath Aip;
    public Animator animator;

    public enum FSMState
    {
        Seek,
        Chase,
        Attack,
        Dead
    }

    private FSMState currentState;
    public bool IsChase;
    public bool IsHit;

    public Transform AttackTarget;
    /// <summary>
    /// Distance below which chase switches to attack, and above which attack drops back to chase.
    /// </summary>
    public float AttackNumber = 1;
    /// <summary>
    /// Damage dealt per hit by EnemyAttack; for types 1 to 4 Start replaces the inspector value.
    /// </summary>
    public float AttackNum = 5;
    /// <summary>
    /// Distance at which seeking starts the chase if the enemy has not already been alerted.
    /// </summary>
    public float SeekNumber = 1;

    private Health health;

    public bool IsDeath;
    public GameObject Mat;
    public bool BossEnemy;
    /// <summary>
    /// Countdown between type-3 attacks. It starts at zero, so the first attack fires on the first
    /// attack step.
    /// </summary>
    private float AttackSpace;
    public bool IsCycloneSkill;
    //旋风技能倒计时
    private float CycloneSkillTime=0.03f;
    //角色的控制器
    CharacterController chController;
    private void Awake()
    {
        // The player's transform, used as the fallback target whenever no other attack target is
        // chosen.
        Target = GameObject.FindWithTag("Player").transform;
        
    }
    void Start()
    {
        

        health=GetComponent<Health>();
        Aid = GetComponent<AIDestinationSetter>();
        Aip = GetComponent<AIPath>();

         chController = GetComponent<CharacterController>();
        //先假设现在是靠近状态
        currentState = FSMState.Seek;

        // Example at level 4 outside level type 4: types 1 and 3 deal 2 + 4 = 6. In level type 4
        // with copy count 2 they deal 5 * 2 * 3 = 30.
        if (Type==1|| Type==3)
        {
            if (BattleController.LevelType==4)
            {
                AttackNum = 5 * PlayeData.GetCopyNum() * 3;
            }
            else
            {
                AttackNum = 2 + PlayeData.GetLevel();
            }
        }
        else if (Type==2)
        {
            // Type 2 at level 4 deals 20 + 4 * 2 = 28; in level type 4 it deals 50 * copy count *
            // 3.
            if (BattleController.LevelType == 4)
            {
                AttackNum = 50 * PlayeData.GetCopyNum() * 3;
            }
            else
            {
                AttackNum = 20 + PlayeData.GetLevel() * 2 ;
            }
        }
        else if (Type==4)
        {
            if (BattleController.LevelType == 4)
            {
                AttackNum = 20 * PlayeData.GetCopyNum() * 3;
            }
            else
            {
                AttackNum = 20 + PlayeData.GetLevel() * 2;
            }
        }
    
    }


    /// <summary>
    /// Runs one step of the current state. FixedUpdate calls it only while the battle is playing,
    /// so states freeze when play stops.
    /// </summary>
    void FSMUpdate()
    {
        switch (currentState)
        {
            case FSMState.Seek:
                UpdateSeekState();
                break;
            case FSMState.Chase:
                UpdateChaseState();
                break;
            case FSMState.Attack:
                UpdateAttackState();
                break;
            case FSMState.Dead:
                UpdateDeadState();
                break;
        }
    }

    //搜索状态
    public void UpdateSeekState()
    {
        // With no target the enemy idles: animator state 5 for type 3, state 0 for the others.
        if (AttackTarget==null)
        {
            if (Type==3)
            {
                animator.SetInteger("EnemyState", 5);
            }
            else
            {
                animator.SetInteger("EnemyState", 0);
            }
            return;
        }
        // Starting the chase publishes this enemy's group to the battle. Every enemy in the same
        // group then sets IsHit and IsChase in its next Update.
        if (Vector3.Distance(transform.position, AttackTarget.position) < SeekNumber || IsHit|| IsChase)
        {
            BattleController._instance.Group = EnemyGroup;
            currentState = FSMState.Chase;
        }
        else
        {
            if (Type == 3)
            {
                animator.SetInteger("EnemyState", 5);
            }
            else
            {
                animator.SetInteger("EnemyState", 0);
            }
        }
    }

    
    //追逐玩家状态
    public void UpdateChaseState()
    { 
        if (AttackTarget==null)
        {
            // Ordinary enemies path to the player through the A* components. Boss enemies and
            // cyclone-pushed enemies skip pathing and only adopt the player as their attack
            // target.
            if (!BossEnemy && !IsCycloneSkill)
            {
                Aid.enabled = true;
                Aip.enabled = true;
                Aid.target = Target;
            }
            else
            {
                AttackTarget = Target;
            }
            
            if (Type == 3)
            {
                animator.SetInteger("EnemyState", 6);
            }
            else
            {
                animator.SetInteger("EnemyState", 1);

            }
            return;
        }

        // This only changes state; the attack animation starts on the next fixed step.
        if (Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber)
        {
            currentState = FSMState.Attack;
        }
        else
        {
            if (!BossEnemy && !IsCycloneSkill)
            {
                Aid.enabled = true;
                Aip.enabled = true;
                Aid.target = AttackTarget;
            }

            if (Type == 3)
            {
                animator.SetInteger("EnemyState", 6);
            }
            else
            {
                animator.SetInteger("EnemyState", 1);

            }
        }
    }

    //攻击玩家状态
    public void UpdateAttackState()
    {
        if (AttackTarget==null)
        {
            currentState = FSMState.Chase;
            return;
        }
        if (Vector3.Distance(transform.position, AttackTarget.position) > AttackNumber)
        {
            currentState = FSMState.Chase;
            return;
        }
        // Type 3 turns to face the target on the horizontal plane and plays state 4 every 2
        // seconds, showing state 5 in between. Other types hold state 2.
        if (Type == 3)
        {
            Vector3 LookPos = AttackTarget.position;
            LookPos.y = transform.position.y;
            transform.LookAt(LookPos);
 

            AttackSpace -= Time.deltaTime;
            if (AttackSpace <= 0)
            {
                AttackSpace = 2;
                animator.SetInteger("EnemyState", 4);
            }
            else
            {
                animator.SetInteger("EnemyState", 5);
            }
        }
        else
        {
            animator.SetInteger("EnemyState", 2);
        }
        
    }
    //死亡状态
    public void UpdateDeadState()
    {
        // The Dead state is stepped every fixed frame until the destroy lands 1.5 seconds later.
        // IsDeath makes the counters, list removal, pathing shutdown and material drop happen only
        // once.
        if (!IsDeath)
        {
            ExistenceLevel.EnemyDeadNumber += 1;
            ExistencePanel.ProgressDead += 1;

            BattleController._instance.EnemyList.Remove(gameObject);
            Aid.target = null;
            Aid.enabled = false;
            Aip.enabled = false;
            GetComponent<CharacterController>().enabled = false;

            animator.SetInteger("EnemyState", 3);

            Destroy(gameObject,1.5f);
            BattleController._instance.LoadMat(Mat, 2);
            IsDeath = true;
        }
    }

    void FixedUpdate()
    {
        // Death is checked before the IsPlay gate, so an enemy at zero health is switched to Dead
        // even while play is paused; only the step waits.
        if (health.Hp<=0)
        {
            currentState = FSMState.Dead;
        }
        if (BattleController._instance.IsPlay)
        {
            FSMUpdate();
        }
        
    }

    void Update()
    {
        //只有进入旋风技能 才被击退
        if (IsCycloneSkill)
        {
            // Pushes the enemy backwards along its facing at 180 units per second with pathing
            // off. Over the 0.03 second countdown that is roughly 180 * 0.03 = 5.4 units of
            // knockback.
            chController.Move(-transform.forward * 180f * Time.deltaTime);
            Aid.target = null;
            Aid.enabled = false;
            Aip.enabled = false;
            CycloneSkillTime -= Time.deltaTime;
            if (CycloneSkillTime<=0)
            {
                IsCycloneSkill = false;
                // Reset so the next cyclone hit gets a full push again.
                CycloneSkillTime = 0.03f;
            }
        }
        if (transform.localPosition.y<-10)
        {
            Debug.Log("掉落");
        }
        // Group is shared through the battle controller. A match means some enemy of this group
        // was hit or began chasing, so this one joins in.
        if (!IsHit && BattleController._instance.Group == EnemyGroup)
        {
            IsHit = true;
            
        }

        if (!IsChase && BattleController._instance.Group==EnemyGroup)
        {
            IsChase = true;
        }

        // Living boss enemies steer without pathfinding. They turn toward the target on the
        // horizontal plane and walk forward at 4 units per second until within AttackNumber, then
        // switch to Attack.
        if (BossEnemy && GetComponent<Health>().Hp>0)
        {
            LoadEnemy();
            Aid.target = null;
            Aid.enabled = false;
            Aip.enabled = false; 
            if (AttackTarget != null)
            {
                transform.LookAt(new Vector3(AttackTarget.position.x, transform.position.y, AttackTarget.position.z));
                if (Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber)
                {
                    currentState = FSMState.Attack;
                }
                else
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * 4);
                }
                
            }
            else
            {
                AttackTarget = Target;
            }

            
        }
        else
        {
            // Non-boss enemies, and dead boss enemies, re-pick the nearest teammate every frame.
            UpdatePos();
        }

    }
    private GameObject Bullet;
    /// <summary>
    /// Plays the launcher sound, spawns a pooled missile at Dor, copies this enemy's local rotation
    /// onto it and marks it as type 1.
    /// </summary>
    void AttackPistol()
    {
        AudioManager._instance.PlayRocketLauncherAudioClick();
        Bullet = PoolControl.Instance.Spawn("Missile/Missile", Dor);
        Bullet.transform.localEulerAngles = transform.localEulerAngles;
        Bullet.GetComponent<MissileController>().Type = 1;
    }
    /// <summary>
    /// Applies AttackNum damage to the current target's Health; it does nothing while no target is
    /// set.
    /// </summary>
    void EnemyAttack()
    {
        if (AttackTarget!=null)
        {
            
            AttackTarget.GetComponent<Health>().RefreshHp(AttackNum);
        }
    }
    private void UpdatePos()
    {
        if (BattleController._instance.TeammateList == null)
        {
            return;
        }
        // With no teammates the player is the target. With teammates the loop below replaces it
        // with the nearest non-null one; if every entry is null, the previous target stays.
        if (BattleController._instance.TeammateList.Count==0)
        {
            AttackTarget = Target;
        }
        // 最近距离，初始为无限
        float nearDistanceSqr = Mathf.Infinity;
        for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
        {
            
            if (BattleController._instance.TeammateList[i]!=null)
            {
                // 与目标点之间的方向
                Vector3 toTarget = BattleController._instance.TeammateList[i].transform.position - transform.position;
                // Squared distances order the candidates the same way as real distances without a
                // square root.
                float distanceToTargetSqr = toTarget.sqrMagnitude;
                if (distanceToTargetSqr < nearDistanceSqr)
                {
                    AttackTarget = BattleController._instance.TeammateList[i].transform;
                   
                    nearDistanceSqr = distanceToTargetSqr;
                }
            }
            
        }
    }

    void LoadEnemy()
    {
        if (BossEnemy)
        {
            if (AttackTarget==null)
            {
               
                if (BattleController._instance.TeammateList.Count>0)
                {
                    // Picks one random slot per frame. If that slot is null the target stays
                    // empty, and another slot is tried on the next frame.
                    int Num = Random.Range(0, BattleController._instance.TeammateList.Count);
                   
                    if (BattleController._instance.TeammateList[Num] !=null)
                    {
                      
                        AttackTarget = BattleController._instance.TeammateList[Num].transform;
                    }
                }
            }
        }
    }
}
