/*
 * Controls one recruited soldier that trails an assigned slot transform (Follow), picks targets
 * and animates by weapon type. FixedUpdate runs a four-state machine (idle, move, attack, dead)
 * that writes the animator's State integer and then moves the soldier. A* pathfinding components
 * steer it while it is more than 3.5 units from Follow, and a CharacterController pushes it
 * directly once it is nearer. Update refreshes the weapon model, range and target, switches to the
 * dead state when Health reaches zero, and handles removal after fusion. State is shared through
 * the BattleController singleton's lists and flags and the static PlayerController.IsMove.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Teammate : MonoBehaviour
{
    #region
   
    public enum PlayerState
    {
        Idel,
        Move,
        Attack,
        Dead
    }
    public Transform Follow;
    public List<GameObject> Clothes;

    public bool IsSynthesis;//是否融合
    private float SynthesisTime;//融合时间
    public GameObject LevelEffect;//升级特效
    public GameObject SynthesisEffect;//融合特效
    public float speed = 10f;//移动速度
    public float Speed_1 = 1f;


    private Transform Player;
    public CharacterController hero;
    private Pathfinding.AIDestinationSetter Aid;
    private Pathfinding.AIPath Aip;



    public Animator animator;
    public Transform AttackTarget;//士兵的攻击目标


    public GameObject Mat;

    public Transform Dor;
    private Health health;
    private bool IsDeath;//死亡动画是否播放

    public int ArmsType;
    public int Level=1;

    public List<GameObject> ArmsObj;

    public GameObject DathEffect;
    public GameObject FrozenEffect;
    public GameObject FlameEffect;

    /// <summary>
    /// Countdown that gates the attack animation for ChongFeng, ShotGun and GunPao; AttackPistol
    /// resets it to 2 for those weapons and to 0 for PuTong and BoLang.
    /// </summary>
    private float AttackSpace;//攻击间隔
    private PlayerState currentState;
    /// <summary>
    /// Latched true the first time the soldier comes within 3 units of Follow, after which the
    /// close-range speed factor becomes 5.
    /// </summary>
    private bool IsArrive;
    private bool IsStop;
    private float LevelEffectTime=0.5f;

    private GameObject Bullet;//普通子弹

    private GameObject Audio;//音效

    public float GetStuckNum=3.5f;//获取距离
    public float AttackNum = 5f;
    /// <summary>
    /// Engagement radius, overwritten every frame by SwitchArms from ArmsType; the 9 here holds
    /// only until SwitchArms first runs.
    /// </summary>
    private float AttackNumber = 9;
    private float ss = 0.2f;
    #endregion

    #region//方法


    void Start()
    {
        health = GetComponent<Health>();
        Aid =GetComponent<Pathfinding.AIDestinationSetter>();
        Aip=GetComponent<Pathfinding.AIPath>();
        // Update looks the player up again if this reference becomes null while the battle has not
        // failed.
        Player = GameObject.FindWithTag("Player").transform;
        currentState = PlayerState.Idel;

    }
    /// <summary>
    /// Called from FixedUpdate. Each handler either changes currentState or sets an animation, so a
    /// transition shows its animation one step later.
    /// </summary>
    private void PlayerUpdate()
    {
        switch (currentState)
        {
            case PlayerState.Idel://待机状态
                UpdateIdleState();
                break;
            case PlayerState.Move://移动状态
                UpdateMoveState();
                break;
            case PlayerState.Attack://攻击状态
                UpdateAttackState();
                break;
            case PlayerState.Dead://死亡状态
                UpdateDeadState();
                break;
        }


    }

    /// <summary>
    /// Nothing happens until a Follow slot is assigned on recruitment. Player movement takes
    /// priority over attacking; otherwise the soldier attacks when its target is within
    /// AttackNumber.
    /// </summary>
    private void UpdateIdleState()
    {
        if (Follow==null)
        { 
            return; 
        }

        if (PlayerController.IsMove)
        {
            currentState = PlayerState.Move;
            return;
        }
        if (Follow==null|| AttackTarget==null)
        {
            if(PlayerController.IsMove)
            {
                currentState = PlayerState.Move;
                return;
            }
            SwitchIdleAnimator();
            return;
        }
        // A dead target only sets the idle animation here, and the range check below can still
        // enter Attack. UpdateAttackState's Hp check then sends the soldier back out.
        if (AttackTarget.GetComponent<Health>().Hp<0)
        {
            SwitchIdleAnimator();
        }
        if (Follow!=null&& AttackTarget != null && Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber)
        {
            currentState = PlayerState.Attack;
            return;

        }
        SwitchIdleAnimator();
    }
    /// <summary>
    /// Mirrors the idle handler while the player moves. Stopping returns to Idle, a live target in
    /// range switches to Attack, and otherwise the run animation plays.
    /// </summary>
    private void UpdateMoveState()
    {
        if(Follow==null)
        {
            return;
        }
        if (!PlayerController.IsMove)
        {
            currentState = PlayerState.Idel;
            return;
        }

        if(AttackTarget==null)
        {
            if (!PlayerController.IsMove)
            {
                currentState = PlayerState.Idel;
                return;
            }
            SwitchRunAnimator();
           
            return;
        }
        if (AttackTarget.GetComponent<Health>().Hp < 0)
        {
            SwitchRunAnimator();
        }
        if (AttackTarget!=null && Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber && AttackTarget.GetComponent<Health>().Hp>0)
        {
            currentState = PlayerState.Attack;
            return;
        }
            SwitchRunAnimator();
    }
    /// <summary>
    /// With no target, the state falls back to Idle or Move by PlayerController.IsMove. One of
    /// those two branches always returns, so the code below never sees a null target.
    /// </summary>
    private void UpdateAttackState()
    {
        if (AttackTarget == null )
        {
            if(!PlayerController.IsMove)
            {
                currentState = PlayerState.Idel;
                return;
            }
            if (PlayerController.IsMove)
            {
                currentState = PlayerState.Move;
                return;
            }


        }

        // A target out of range or at zero health leaves the attack the same way, so the animation
        // code below only runs for a live target in range.
        if(Vector3.Distance(transform.position, AttackTarget.position)>AttackNumber || AttackTarget.GetComponent<Health>().Hp <= 0)
        {
            if (!PlayerController.IsMove)
            {
                currentState = PlayerState.Idel;
                return;
            }
            if (PlayerController.IsMove)
            {
                currentState = PlayerState.Move;
                return;
            }

        }

        if(PlayerController.IsMove)
        {
            // Only weapon values up to GunPao in ArmsName get an attack animation; higher values
            // set nothing here.
            if (ArmsType<=(int)ArmsName.GunPao)
            {

                // These three weapons alternate: once the countdown runs out, the running-attack
                // animation plays until a call to AttackPistol resets AttackSpace to 2, and the
                // plain run animation plays in between. PuTong and BoLang play the running attack
                // on every step.
                if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.ShotGun || ArmsType== (int)ArmsName.GunPao)
                {
                    
                    // Time.deltaTime read inside FixedUpdate returns the fixed timestep, so this
                    // counts down in physics time.
                    AttackSpace -= Time.deltaTime;
                    if (AttackSpace <= 0)
                    {
                       SwitchRunAttackAnimator();
                       
                    }
                    else
                    {
                        SwitchRunAnimator();
                        
                    }
                }
                else
                {
                    SwitchRunAttackAnimator();
                   
                }
            }

        }
        else
        {

            if (ArmsType <= (int)ArmsName.GunPao)
            {

                // Same countdown rule while standing: the attack animation plays once AttackSpace
                // runs out, and the idle animation plays while it is still counting.
                if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.ShotGun || ArmsType == (int)ArmsName.GunPao)
                {
                    AttackSpace -= Time.deltaTime;
                    if (AttackSpace <= 0)
                    {
                        SwitchAttackAnimator();

                    }
                    else
                    {
                        SwitchIdleAnimator();

                    }
                }
                else
                {
                    SwitchAttackAnimator();

                }
            }
        }
    }
    /// <summary>
    /// IsDeath makes the body run once. The loop finds this soldier in TeammateList, stops
    /// pathfinding, plays the death animation, frees its Follow slot through GeneratePos, leaves 3
    /// seconds before the object is destroyed and removes the list entry.
    /// </summary>
    private void UpdateDeadState()
    {
        if(IsDeath==false)
        {
            for (int i = 0; i < BattleController._instance.TeammateList.Count; i++)
            {
                if (BattleController._instance.TeammateList[i] == this.gameObject)
                {
                    Aid.target = null;
                    Aid.enabled = false;
                    Aip.enabled = false;
                    animator.SetInteger("State", 3);
                    DathEffect.SetActive(true);
                    AudioManager._instance.PlayPlayerDeathAudioClick();
                    GeneratePos._instance.OnDestroyObj(Follow.gameObject);
                    Destroy(this.gameObject, 3f);
                    BattleController._instance.TeammateList.RemoveAt(i);
                }
            }

            // Battle-wide flags add self-explosion effects on death; both can be active at once.
            if(BattleController._instance.IsOpenFlameSelfExplosion)
            {
                FlameEffect.SetActive(true);
            }
            if (BattleController._instance.IsOpenFrozenSelfExplosion)
            {
                FrozenEffect.SetActive(true);
            }
            BattleController._instance.LoadMat(Mat, 2);

            IsDeath = true;
        }
        
       
       

    }

    private void FixedUpdate()
    {
        PlayerUpdate();
        // In boss mode the soldier is parented to its slot and snapped to its x and z on each
        // step. PlayerController.IsMove is forced false, so the state machine treats the squad as
        // standing still.
        if(BattleController._instance.IsBoss && Follow!=null)
        {
            PlayerController.IsMove = false;

            transform.SetParent(Follow);
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
            transform.localEulerAngles = Vector3.zero;

            return;
        }
        // On victory pathfinding stops and the soldier turns to a fixed direction chosen by the
        // level; Update sets the dance animation.
        if (BattleController._instance.IsWin)
        {
            Aid.target = null;
            Aid.enabled =false;
            Aip.enabled = false;
            if (ExistenceLevel.ExistenceIndex == 1 || BattleController.LevelType==3)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0,0);

            }
      
            return;
        }

        if (Follow != null)
        {

            // Beyond 3.5 units the A* components steer toward Follow; within that distance they
            // are switched off and the CharacterController moves the soldier directly.
            if (Vector3.Distance(transform.position, Follow.position) > 3.5f)
            {
             
                Aid.enabled = true;
                Aip.enabled = true;
                Aid.target = Follow;
            }
            else
            {
                Aid.target = null;
                Aid.enabled = false;
                Aip.enabled = false;
                Vector3 TeammatePos = Follow.position - transform.position;

                // Faces a live target in range on the horizontal plane; otherwise tweens toward
                // the player's local yaw over 0.3 seconds.
                if (AttackTarget != null)
                {
                    if (Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber && AttackTarget.GetComponent<Health>().Hp > 0)
                    {
                        Vector3 v = AttackTarget.position;
                        v.y = transform.position.y;
                        transform.LookAt(v);
                    }
                    else
                    {
                        transform.DOLocalRotate(new Vector3(0, Player.localEulerAngles.y, 0), 0.3f);
                    }

                }
                else
                {
                    transform.DOLocalRotate(new Vector3(0, Player.localEulerAngles.y, 0), 0.3f);
                }

                // Final velocity is the unit direction to Follow times speed times Speed_1.
                // Speed_1 keeps its last value unless IsIncreaseMove sets it to 10 or, after
                // IsArrive latches, it is set to 5. Example: speed 10 with Speed_1 5 moves 50
                // units per second toward the slot.
                TeammatePos = TeammatePos.normalized * speed;
                if(BattleController._instance.IsIncreaseMove)
                {
                    Speed_1 = 10f;
                }
                else
                {
                    if (Vector3.Distance(Follow.position, transform.position) < 3f)
                    {
                        IsArrive = true;
                    }
                    if (IsArrive)
                    {
                        Speed_1 = 5f;
                    }
                }
               
                hero.Move(TeammatePos * Time.deltaTime * Speed_1);
            }

        }
    }
    private void Update()
    {
        // The level-up effect stays visible for 0.5 seconds, then is hidden and its timer reset
        // for the next level-up.
        if(LevelEffect!=null && LevelEffect.activeSelf)
        {
            LevelEffectTime -= Time.deltaTime;
            if (LevelEffectTime <= 0f)
            {
                LevelEffectTime = 0.5f;
                LevelEffect.SetActive(false);
            }
        }
       
        // SynthesisTime starts at zero and is only decreased here. The soldier therefore frees its
        // slot, leaves TeammateList and is destroyed on the first Update after IsSynthesis is set.
        if (IsSynthesis) 
        {
            SynthesisTime -= Time.deltaTime;
            if(SynthesisTime<=0f)
            {
               

                GeneratePos._instance.OnDestroyObj(Follow.gameObject);

                BattleController._instance.TeammateList.Remove(this.gameObject);
                Destroy(this.gameObject);
            }
        }

        // Level 2 shows the first outfit and level 3 swaps it for the second, so Clothes needs at
        // least two entries once level 3 is reached.
        if(Clothes!=null)
        {
            if (Level == 2)
            {
          
                Clothes[0].SetActive(true);
            }else if (Level == 3)
            {
                Clothes[0].SetActive(false);
                Clothes[1].SetActive(true);

            }

        }

        // Runs every frame, so a change to ArmsType made elsewhere updates the range and the
        // visible weapon without any further call.
        SwitchArms();
        if (BattleController._instance.IsWin && Follow!=null)
        {
            animator.SetInteger("State", BattleController._instance.DanceNum);
        }

        if (Player==null && !BattleController._instance.IsFail)
        {
            Player = GameObject.FindWithTag("Player").transform;
        }
        // Health at or below zero moves the state machine to Dead; FixedUpdate then runs the death
        // sequence.
        if (health.Hp<=0)
        {
           currentState = PlayerState.Dead;
        }

        // Reward levels target golden pillars instead of enemies, and the return skips enemy
        // targeting for that frame.
        if (BattleController._instance.IsPlay)
        {
            if(BattleController._instance.IsRewardLevel)
            {
                UpdatePillarPos();
                return;

            }
            if (Follow!=null)
            {
                UpdatePos();

            }
          

        }
       
    }


    

    /// <summary>
    /// 攻击
    /// </summary>
    public void AttackPistol()
    {
        // Spawns the shot for the current weapon at Dor and resets AttackSpace, which
        // UpdateAttackState counts down. Rocket and shotgun shots go through their own helpers.
        // ChongFeng bullets get a BulletDeleteSelf of 10, and PuTong and BoLang bullets get 3;
        // each carries Level and the target.
        if (AttackTarget!=null)
        {

            if(ArmsType== (int)ArmsName.ShotGun)//霰弹枪
            {
                Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                AttackSpace = 2f;
                ShotgunAttack();
            }
            else if (ArmsType== (int)ArmsName.GunPao)//火箭炮
            {
                AudioManager._instance.PlayRocketLauncherAudioClick();
                AttackSpace = 2f;
                RocketGunAttack();
            }
            else if (ArmsType== (int)ArmsName.ChongFeng)//冲锋枪
            {
                Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                AttackSpace = 2f;
                Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
                Bullet.GetComponent<BulletController>().SelfLevel = Level;
                Bullet.GetComponent<BulletController>().BulletDeleteSelf = 10f;
                Bullet.GetComponent<BulletController>().Target = AttackTarget;
                Bullet.GetComponent<BulletController>().BulletType = ArmsType;
            }
            else if (ArmsType == (int)ArmsName.PuTong || ArmsType == (int)ArmsName.BoLang)
            {
                if(ArmsType == (int)ArmsName.PuTong)
                {
                    Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                    Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                }
                else
                {
                    Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                    Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                }
              
                AttackSpace = 0;
                Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
                Bullet.GetComponent<BulletController>().SelfLevel = Level;
                Bullet.GetComponent<BulletController>().BulletDeleteSelf = 3f;
                Bullet.GetComponent<BulletController>().Target = AttackTarget;
                Bullet.GetComponent<BulletController>().BulletType = ArmsType;
            }
        }
    }
    /// <summary>
    /// 火箭炮攻击
    /// </summary>
    private void RocketGunAttack()
    {
        // Missiles get the soldier's Level and Type 0; no target is passed from here.
        Bullet = PoolControl.Instance.Spawn("Missile/Missile", Dor);
        Bullet.GetComponent<MissileController>().SelfLevel = Level;
        Bullet.GetComponent<MissileController>().Type = 0;
    }

    float AttackAngle = 0;
    float AttackAngle_1 = 0;
    Vector3 ShotgunPos;
    /// <summary>
    /// 霰弹枪攻击
    /// </summary>
    private void ShotgunAttack()
    {
        // Six pellets alternate sides with growing x offsets: i = 0, 2, 4 give 1, 6, 11, and i =
        // 1, 3, 5 give -1, -6, -11. Each offset is passed as ShotgunMoveTarget.
        AttackAngle = 0;
        AttackAngle_1 = 0;
        for (int i = 0; i < 6; i++)
        {
            if (i % 2 == 0)
            {
                if (i == 0)
                {
                    AttackAngle = 1;
                    ShotgunPos = new Vector3(AttackAngle, 0, 0);
                }
                else
                {
                    AttackAngle += 5;
                    ShotgunPos = new Vector3(AttackAngle, 0, 0);
                }

            }
            else
            {
                if (i == 1)
                {
                    AttackAngle_1 = -1;
                    ShotgunPos = new Vector3(AttackAngle_1, 0, 0);
                }
                else
                {
                    AttackAngle_1 -= 5;
                    ShotgunPos = new Vector3(AttackAngle_1, 0, 0);
                }
            }

            Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
            Bullet.GetComponent<BulletController>().SelfLevel = Level;
            Bullet.GetComponent<BulletController>().BulletDeleteSelf = 3f;
            Bullet.GetComponent<BulletController>().Target = AttackTarget;
            Bullet.GetComponent<BulletController>().ShotgunMoveTarget = ShotgunPos;
            Bullet.GetComponent<BulletController>().BulletType = ArmsType;
        }
    }



    /// <summary>
    /// 切换武器
    /// </summary>
    public void SwitchArms()
    {
        // Range per weapon: ChongFeng 20, BoLang and GunPao 12, ShotGun 10, PuTong 8. Any other
        // value keeps the last range.
        if(ArmsType == (int)ArmsName.ChongFeng)
        {
            AttackNumber = 20;
        }else if(ArmsType== (int)ArmsName.BoLang || ArmsType == (int)ArmsName.GunPao)
        {
            AttackNumber = 12;
        }
        else if (ArmsType == (int)ArmsName.ShotGun)
        {
            AttackNumber = 10;
        }
        else if (ArmsType == (int)ArmsName.PuTong)
        {
            AttackNumber = 8;
        }

        // ArmsObj is indexed by ArmsType, so its order must match the ArmsName values; only the
        // matching model stays active.
        for (int i = 0; i < ArmsObj.Count; i++)
        {
            if(i==ArmsType)
            {
                ArmsObj[i].SetActive(true);
            }
            else
            {
                ArmsObj[i].SetActive(false);
            }
        }
    }

    private void SwitchIdleAnimator()
    {
        // Each of the four Switch…Animator helpers maps the weapon to its own State value for one
        // pose; a weapon outside the listed ones leaves State unchanged.
        if(ArmsType==(int)ArmsName.PuTong)
        {
            animator.SetInteger("State", 0);
        }
        else if(ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.BoLang || ArmsType == (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State",8);
        }else if(ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State",9);
        }
    }
    private void SwitchRunAnimator()
    {
        if (ArmsType == (int)ArmsName.PuTong)
        {
            animator.SetInteger("State", 1);
        }
        else if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.BoLang || ArmsType == (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State", 10);
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State", 11);
        }
    }
    private void SwitchAttackAnimator()
    {
        if (ArmsType == (int)ArmsName.PuTong)
        {
            animator.SetInteger("State", 2);
        }
        else if (ArmsType == (int)ArmsName.BoLang)
        {
            animator.SetInteger("State", 12);
        }
        else if (ArmsType == (int)ArmsName.ChongFeng || ArmsType== (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State", 16);
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State", 13);
        }
    }
    private void SwitchRunAttackAnimator()
    {
        if (ArmsType == (int)ArmsName.PuTong)
        {
            animator.SetInteger("State", 7);
        }
        else if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.BoLang || ArmsType == (int)ArmsName.ShotGun)
        {
            if (ArmsType == (int)ArmsName.ChongFeng)
            {
                animator.SetInteger("State", 14);
            }
            else
            {
                animator.SetInteger("State", 14);
            }

        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State", 15);
        }
    }



    /// <summary>
    /// 更新位置
    /// </summary>
    private void UpdatePos()
    {
        // The target changes only to the nearest enemy, and only if that enemy is within
        // AttackNumber. Otherwise the previous target is kept; this method never clears it.
        if (BattleController._instance.EnemyList == null)
        {
            return;
        }

        float minSqrDistance = Mathf.Infinity;
        for (int i = 0; i < BattleController._instance.EnemyList.Count; i++)
        {

            if (BattleController._instance.EnemyList[i] != null)
            {
                Vector3 diff = BattleController._instance.EnemyList[i].transform.position - transform.position;//实物体 转向 目标物体的 差值
                float sqrDistance = diff.sqrMagnitude; //得到实际值 
                if (sqrDistance < minSqrDistance)//求的最小值
                {

                    if (Vector3.Distance(BattleController._instance.EnemyList[i].transform.position, transform.position) < AttackNumber)
                    {
                        AttackTarget = BattleController._instance.EnemyList[i].transform;

                    }
                    minSqrDistance = sqrDistance;
                }
            }


        }
    }
    /// <summary>
    /// 悬赏关卡攻击目标
    /// </summary>
    private void UpdatePillarPos()
    {
        // An empty pillar list clears the target, and a target whose y is below -1.62 is dropped
        // before the search.
        if (RewardLevel.GoldenPillar_1.Count == 0)
        {
            AttackTarget = null;
            return;
        }

        if (AttackTarget != null && AttackTarget.transform.position.y < -1.62f)
        {
            AttackTarget = null;
        }
        float minSqrDistance = Mathf.Infinity;

        foreach (GameObject item in RewardLevel.GoldenPillar_1)
        {
            // A null entry ends the whole search for this frame instead of being skipped, so later
            // pillars are not considered.
            if (item == null)
            {
                return;
            }
            Vector3 enemyPos = item.transform.position;
            // The pillar's height is zeroed before measuring, so its current y does not affect the
            // distance.
            enemyPos.y = 0;
            if (item != null)
            {
                Vector3 diff = enemyPos - transform.position;//实物体 转向 目标物体的 差值
                float sqrDistance = diff.sqrMagnitude; //得到实际值 
                if (sqrDistance < minSqrDistance)//求的最小值
                {

                    if (Vector3.Distance(enemyPos, transform.position) < AttackNumber)
                    {
                        AttackTarget = item.transform;

                    }
                    minSqrDistance = sqrDistance;
                }
            }


        }
    }



    #endregion
}
