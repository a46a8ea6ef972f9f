/*
 * Drives the player character: it moves it from a virtual joystick, picks and faces an attack
 * target, chooses animator states for the current weapon, and spawns bullets, missiles and sounds
 * when firing. The joystick callbacks OnMove and OnMoveEnd feed Move and the Idle flag, and Update
 * calls Attack once the player has been idle for 0.2 seconds. Update also runs the skill timers,
 * applies level clothing and the weapon setup, handles the win and fail states, and re-picks the
 * target from enemies or reward-level pillars. Much of this is read from
 * BattleController._instance, which must exist before Update runs. AttackSpace is shared by
 * Attack, Move and AttackPistol and paces the attack animation for some weapons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance only; later instances leave it pointing at the first.
    /// </summary>
    public static PlayerController _instance;
    private CharacterController chController;

    public Transform Pos;
    public List<GameObject> Clothes;
 
    private ETCJoystick moveJoystick;
    public Animator animator;
    private Rigidbody m_Rigidbody;

    public float moveSpeed = 6;
    public int Level = 1;
    /// <summary>
    /// Static, so every instance shares one value; set by OnMove and cleared in Update once the
    /// idle delay has run out.
    /// </summary>
    public static bool IsMove;
    public Transform AttackTarget;
    public Transform Dor;
    public GameObject Mat;
    public GameObject EffectWin;
    public GameObject MERGEEffect;
    public GameObject LevelEffect;
    /// <summary>
    /// Never read in this class; the attack range actually used is AttackNumber.
    /// </summary>
    public float AttackNum = 5;
    
    /// <summary>
    /// Attack range in world units, tested against the target distance in Attack, Move, UpdatePos
    /// and UpdatePillarPos. SwitchArms overwrites it each frame from ArmsType, so 9 only lasts
    /// until the first Update.
    /// </summary>
    private float AttackNumber = 9f;

    public int ArmsType;

    private float LevelEffectTime = 0.5f;

    public bool IsTurret = false;
    public float LoadTurretTime = 15;
    public float TurretTime = 10;
    

    public List<GameObject> ArmsObj;

    /// <summary>
    /// Countdown that AttackPistol sets to 2 for ShotGun, GunPao and ChongFeng. While it is above
    /// zero those weapons show the idle or run state instead of the attack state, and it only
    /// counts down while a live target is in range.
    /// </summary>
    private float AttackSpace = 0f;
    
    
    public bool IsOpenCycloneSkill;
    public GameObject CycloneEffect;

    //冰火技能能开启
    public GameObject FrozenEffect;
    public GameObject FlameEffect;
    
    
    /// <summary>
    /// Counts down in Update; each time it reaches zero CycloneEffect is activated and the timer
    /// goes back to 5.
    /// </summary>
    private float CycloneSkillTime = 5f;
    public bool IsOpenMineSkill;
    private float MineSkillTime = 5f;

    /// <summary>
    /// Counts down only while the antitank grenade option is open and AntitankGrenadeNum is 0, so a
    /// new grenade is loaded 5 seconds after the count drops to zero.
    /// </summary>
    private float AntitankGrenadeTime = 5f;
    

    private GameObject Bullet;
    //声音
    private GameObject Audio;
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        chController = GetComponent<CharacterController>();
        // The joystick is looked up by the name "moveJoystick"; OnMove and OnMoveEnd are then its
        // listeners.
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
        moveJoystick.onMove.AddListener(OnMove);
        moveJoystick.onMoveEnd.AddListener(OnMoveEnd);
    }

    /// <summary>
    /// Cleared by OnMove and set by OnMoveEnd; Update counts IdleTime down only while this is true.
    /// </summary>
    public bool Idle = true;
    /// <summary>
    /// Delay before Attack starts running after the joystick is released. It is only reset in
    /// OnMove, so after it first reaches zero Attack runs every frame until the player moves again.
    /// </summary>
    private float IdleTime = 0.2f;

    private void OnMoveEnd()
    {
        Idle = true;
    }

    

    /// <summary>
    /// Handles targeting while standing still. It faces a live target within AttackNumber on the
    /// horizontal plane and picks the attack or idle animator state. It shows idle when the target
    /// is out of range, dead or absent.
    /// </summary>
    void Attack()
    {
        if (AttackTarget != null)
        {
            // Both Attack and Move read Health.Hp from the target, so every target must carry a
            // Health component.
            if (Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber &&
                AttackTarget.GetComponent<Health>().Hp > 0)
            {
                // The look point keeps the player's own height, so the player only turns around
                // the vertical axis.
                var lookTarget = AttackTarget.position;
                lookTarget.y = transform.position.y;
                transform.LookAt(lookTarget);
                // Weapon types whose value is above GunPao get no animator change here, while in
                // range.
                if (ArmsType <= (int)ArmsName.GunPao)
                {
                    // Example: after a shotgun shot AttackSpace is 2, so about 2 seconds of frames
                    // in range show idle before the attack state is chosen again.
                    if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.ShotGun ||ArmsType == (int)ArmsName.GunPao)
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
            else
            {
                SwitchIdleAnimator();
            }
            PosAngles();
        }
        else
        {
            SwitchIdleAnimator();
        }
    }

    /// <summary>
    /// Any drag marks the player as moving and restarts the 0.2 second idle delay; a zero vector
    /// changes the flags but does not move.
    /// </summary>
    void OnMove(Vector2 vec)
    {
        IsMove = true;
        Idle = false;
        IdleTime = 0.2f;
        if (vec != Vector2.zero)
        {
            Move(vec.x, vec.y);
        }
    }
    /// <summary>
    /// Moves the player relative to the camera and turns it toward the target or the stick, with
    /// the same in-range rules as Attack but using run states.
    /// </summary>
    void Move(float h, float v)
    {
        // Any movement hides the play tips panel.
        UIManger._instance.PlayTipsPanel.SetActive(false);

        if (h != 0 || v != 0)
        {
            Vector3 direction = new Vector3(h, 0, v);
            // The stick input is turned into camera space and then flattened and normalized, so
            // speed is always moveSpeed whatever the camera tilt or the stick deflection.
            direction = Camera.main.transform.TransformDirection(direction);
            direction.y = 0;
            direction.Normalize();
            Vector3 movement = direction * moveSpeed;
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            if (AttackTarget != null)
            {
                if (Vector3.Distance(transform.position, AttackTarget.position) < AttackNumber &&
                AttackTarget.GetComponent<Health>().Hp > 0)
                {
                    var lookTarget = AttackTarget.position;
                    lookTarget.y = transform.position.y;
                    // A live target in range overrides the stick for facing, so the player can run
                    // one way while aiming another.
                    transform.LookAt(lookTarget);
                    if (ArmsType <= (int)ArmsName.GunPao)
                    {
                        if (ArmsType == (int)ArmsName.ChongFeng || ArmsType == (int)ArmsName.ShotGun||ArmsType == (int)ArmsName.GunPao)
                        {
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
                    //角色朝向摇杆方向
                    transform.LookAt(new Vector3(transform.position.x + h, transform.position.y,
                        transform.position.z + v));
                    SwitchRunAnimator();
                }
            }
            else
            {
                //角色朝向摇杆方向
                transform.LookAt(new Vector3(transform.position.x + h, transform.position.y,
                    transform.position.z + v));
                SwitchRunAnimator();
            }


            PosAngles();

            // SimpleMove takes a velocity in units per second and applies gravity itself, so
            // movement is not multiplied by deltaTime here.
            chController.SimpleMove(movement);
        }
    }

    /// <summary>
    /// Gives Pos the negated local Euler angles of the player on each axis; after a win this stops
    /// so the dance pose is left alone.
    /// </summary>
    void PosAngles()
    {
        if (!BattleController._instance.IsWin)
        {
            Pos.localEulerAngles =
                new Vector3(-transform.localEulerAngles.x, -transform.localEulerAngles.y, -transform.localEulerAngles.z);
        }
    }


    /// <summary>
    /// Runs the skill timers, the effects and the level visuals every frame. It then handles the
    /// fail, win or playing state. Target selection only happens while playing and neither won nor
    /// failed.
    /// </summary>
    private void Update()
    {
        //游戏中开启旋风技能，CD时间5秒
        if (IsOpenCycloneSkill&&!BattleController._instance.IsWin)
        {
            CycloneSkillTime -= Time.deltaTime;
            if (CycloneSkillTime <= 0)
            {
                CycloneEffect.SetActive(true);
                CycloneSkillTime = 5;
            }
        }

        //空投炸弹
        if (IsOpenMineSkill&&!BattleController._instance.IsWin)
        {
            MineSkillTime -= Time.deltaTime;
            if (MineSkillTime<=0)
            {
                // Loads a mine every 5 seconds while the mine skill is on and the battle is not
                // won.
                BattleController._instance.LoadMine();
                MineSkillTime = 5;
            }
        }
        
        if (BattleController._instance.IsOpenAntitankGrenade && !BattleController._instance.IsWin&&BattleController._instance.AntitankGrenadeNum==0)
        {
            AntitankGrenadeTime -= Time.deltaTime;
            if (AntitankGrenadeTime<=0)
            {
                BattleController._instance.LoadAntitankGrenade();
                AntitankGrenadeTime = 5;
            }
        }
        
        
        // LevelEffect and MERGEEffect stay visible for 0.5 seconds after LevelEffect is switched
        // on, and then both are hidden together.
        if (LevelEffect.activeSelf)
        {
            LevelEffectTime -= Time.deltaTime;
            if (LevelEffectTime <= 0)
            {
                LevelEffectTime = 0.5f;
                LevelEffect.SetActive(false);
                MERGEEffect.SetActive(false);
            }

        }

        // Level 2 shows the first clothes object and level 3 swaps it for the second, so Clothes
        // needs two entries for level 3. Other levels leave clothing as it is.
        if (Level == 2)
        {
            Clothes[0].SetActive(true);
        }
        else if (Level == 3)
        {
            Clothes[0].SetActive(false);
            Clothes[1].SetActive(true);
        }
        // Called every frame, so a change to ArmsType from elsewhere shows up in the range and the
        // weapon model on the next frame.
        SwitchArms();

       
        
        if (Idle)
        {
            IdleTime -= Time.deltaTime;
            if (IdleTime <= 0)
            {
                IsMove = false;
                Attack();
            }
            
        }



        // Fail takes priority over win; while it holds, these steps run every frame until the
        // delayed Destroy removes the object after 1.5 seconds.
        if (BattleController._instance.IsFail)
        {
            if (BattleController._instance.IsOpenFlameSelfExplosion&&FlameEffect!=null)
            {
                FlameEffect.SetActive(true);
            }

            if (BattleController._instance.IsOpenFrozenSelfExplosion&& FrozenEffect!=null)
            {
                FrozenEffect.SetActive(true);
            }
            
            BattleController._instance.LoadMat(Mat, 2);
            // State 3 is used only for the fail case; the weapon animator states use 0 to 2 and 7
            // to 16.
            animator.SetInteger("State", 3);
            Destroy(gameObject,1.5f);
        }
        else if (BattleController._instance.IsWin)
        {
            animator.SetInteger("State", BattleController._instance.DanceNum);
            // On a win the animator state comes from DanceNum and the player is turned to 180
            // degrees about the vertical axis.
            transform.localEulerAngles = new Vector3(0, 180, 0);

            EffectWin.SetActive(true);
           
        }
        else
        {
          
            // Falls back to idle when the target is dead or gone, but only if not moving, so run
            // animations from Move are not overridden.
            if (AttackTarget!=null &&AttackTarget.GetComponent<Health>().Hp<=0&&IsMove==false )
            {
                SwitchIdleAnimator();
            }
            if (AttackTarget == null&&IsMove==false)
            {
                SwitchIdleAnimator();
            }
            //更新障碍位置


            if (BattleController._instance.IsPlay)
            {
                // Normal levels target enemies; reward levels target the golden pillars instead.
                if (BattleController._instance.IsRewardLevel == false)
                {
                    UpdatePos();
                }
                else if (BattleController._instance.IsRewardLevel == true)
                {
                    UpdatePillarPos();
                }
            }
            
        }
    }

    //攻击状态开火
    public void AttackPistol()
    {
        if (AttackTarget != null)
        {
            if (ArmsType == (int)ArmsName.ShotGun)
            {
                Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                AttackSpace = 2f;
                ShotgunAttack();
            }
            else if (ArmsType == (int)ArmsName.GunPao)
            {
                AudioManager._instance.PlayRocketLauncherAudioClick();
                AttackSpace = 2f;
                RocketGunAttack();
            }
            else if (ArmsType == (int)ArmsName.ChongFeng)
            {
                Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                AttackSpace = 2f;
                //生成子弹
                Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
                Bullet.GetComponent<BulletController>().SelfLevel = Level;
                // ChongFeng bullets get a BulletDeleteSelf of 10, against 3 for the other bullet
                // weapons.
                Bullet.GetComponent<BulletController>().BulletDeleteSelf = 10;
                Bullet.GetComponent<BulletController>().Target = AttackTarget;
                Bullet.GetComponent<BulletController>().BulletType = ArmsType;
            }
            else if (ArmsType == (int)ArmsName.PuTong || ArmsType == (int)ArmsName.BoLang)
            {
                if (ArmsType == (int)ArmsName.PuTong)
                {
                    Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                    Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                }
                else
                {
                    Audio = PoolControl.Instance.Spawn("Audio/AttackAudio", Dor);
                    Audio.GetComponent<AttackAudio>().AudioType = ArmsType;
                }
                AttackSpace = 0f;
                //生成子弹
                Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
                Bullet.GetComponent<BulletController>().SelfLevel = Level;
                Bullet.GetComponent<BulletController>().BulletDeleteSelf = 3;
                Bullet.GetComponent<BulletController>().Target = AttackTarget;
                Bullet.GetComponent<BulletController>().BulletType = ArmsType;
            }
        }

    }

    //火箭筒
    private void RocketGunAttack()
    {
        // The missile gets the player's level and type 0 but no target from this method.
        Bullet = PoolControl.Instance.Spawn("Missile/Missile", Dor);
        Bullet.GetComponent<MissileController>().SelfLevel = Level;
        Bullet.GetComponent<MissileController>().Type = 0;
    }


    private float AttackAngle = 0f;
    private float AttackAngle_1 = 0f;
    private Vector3 ShotgunPos;
    /// <summary>
    /// Spawns six bullets with ShotgunMoveTarget x offsets fanning out on alternating sides. Even i
    /// gives 1, 6, 11 and odd i gives -1, -6, -11, so i = 0 to 5 yields 1, -1, 6, -6, 11, -11.
    /// </summary>
    private void ShotgunAttack()
    {
        // Both running offsets are reset so every blast starts from the same fan.
        AttackAngle = 0;
        AttackAngle_1 = 0;
        for (int i = 0; i < 6; i++)
        {
            if (i % 2 == 0)
            {
                if (i==0)
                {
                    AttackAngle = 1;
                    ShotgunPos =new Vector3(AttackAngle, 0, 0 );
                }
                else
                {
                    AttackAngle += 5;
                    ShotgunPos =new Vector3(AttackAngle, 0, 0 );
                }
            }
            else
            {
                if (i==1)
                {
                    AttackAngle_1 = - 1f;
                    ShotgunPos = new Vector3(AttackAngle_1, 0, 0 );
                }
                else
                {
                    AttackAngle_1 -= 5;
                    ShotgunPos = new Vector3(AttackAngle_1, 0, 0 );
                }
            }
            //生成子弹
            Bullet = PoolControl.Instance.Spawn("Bullet/Bullet", Dor);
            Bullet.GetComponent<BulletController>().SelfLevel = Level;
            Bullet.GetComponent<BulletController>().BulletDeleteSelf = 3;
            Bullet.GetComponent<BulletController>().Target = AttackTarget;
            Bullet.GetComponent<BulletController>().ShotgunMoveTarget = ShotgunPos;
            Bullet.GetComponent<BulletController>().BulletType = ArmsType;
        }
    }
    
    
    //切换武器
    public void SwitchArms()
    {
        //设置枪支的攻击距离
        if (ArmsType== (int)ArmsName.ChongFeng)
        {
            // Ranges: ChongFeng 20, BoLang and GunPao 12, ShotGun 10, PuTong 8; any other ArmsType
            // keeps the previous range.
            AttackNumber = 20;   
        }
        else if (ArmsType == (int)ArmsName.BoLang||ArmsType== (int)ArmsName.GunPao)
        {
            AttackNumber = 12;
        }
        else if (ArmsType == (int)ArmsName.ShotGun)
        {
            AttackNumber = 10;
        }
        else if (ArmsType== (int)ArmsName.PuTong)
        {
            AttackNumber = 8;
        }
        
        
        

        // ArmsObj is indexed by ArmsType: only the entry at that index is active, and if ArmsType
        // is outside the list every entry is hidden.
        for (int i = 0; i < ArmsObj.Count; i++)
        {
            if (i == ArmsType)
            {
                ArmsObj[i].SetActive(true);
            }
            else
            {
                ArmsObj[i].SetActive(false);
            }

        }


    }

    //切换待机动作
    private void SwitchIdleAnimator()
    {
        // Idle states: PuTong 0, BoLang, ChongFeng and ShotGun 8, GunPao 9; other types leave the
        // state unchanged.
        if (ArmsType== (int)ArmsName.PuTong)
        {
            animator.SetInteger("State",0);
        }
        else if (ArmsType== (int)ArmsName.BoLang|| ArmsType== (int)ArmsName.ChongFeng || ArmsType== (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State",8);
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State",9);
        }
    }

    //切换行走动作
    private void SwitchRunAnimator()
    {
        // Run states: PuTong 1, BoLang, ChongFeng and ShotGun 10, GunPao 11.
        if (ArmsType== (int)ArmsName.PuTong)
        {
            animator.SetInteger("State",1);
        }
        else if (ArmsType== (int)ArmsName.BoLang|| ArmsType== (int)ArmsName.ChongFeng || ArmsType== (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State",10);
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State",11);
        }
    }

    //切换攻击动作
    private void SwitchAttackAnimator()
    {
        // Attack states: PuTong 2, BoLang 12, ChongFeng and ShotGun 16, GunPao 13.
        if (ArmsType== (int)ArmsName.PuTong)
        {
            animator.SetInteger("State",2);
        }
        else if (ArmsType== (int)ArmsName.BoLang)
        {
            animator.SetInteger("State",12);
        }
        else if ( ArmsType== (int)ArmsName.ChongFeng || ArmsType== (int)ArmsName.ShotGun)
        {
            animator.SetInteger("State",16);
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State",13);
        }
    }

    //切换行床攻击动作
    private void SwitchRunAttackAnimator()
    {
       
        // Running-attack states: PuTong 7, BoLang, ChongFeng and ShotGun all 14, GunPao 15.
        if (ArmsType== (int)ArmsName.PuTong)
        {
            animator.SetInteger("State",7);
        }
        else if ( ArmsType== (int)ArmsName.BoLang || ArmsType== (int)ArmsName.ChongFeng || ArmsType== (int)ArmsName.ShotGun)
        {
           
            switch (ArmsType)
            {
                case (int)ArmsName.BoLang:
                    animator.SetInteger("State",14);
                    break;
                case (int)ArmsName.ChongFeng:
                    animator.SetInteger("State",14);
                    break;
                case (int)ArmsName.ShotGun:
                    animator.SetInteger("State",14);
                    break;
            }
          
           
          
        }
        else if (ArmsType == (int)ArmsName.GunPao)
        {
            animator.SetInteger("State",15);
        }
    }

    /// <summary>
    /// Keeps a running minimum of squared distance but only assigns a target when that new minimum
    /// is also within AttackNumber. The result is the nearest enemy if it is in range; if it is
    /// not, no enemy is in range and AttackTarget is left unchanged, even if it is now far away.
    /// Example with range 8 and enemies at 15 then 5: the 15 sets the minimum without assigning,
    /// and the 5 is closer and in range, so it becomes the target.
    /// </summary>
    void UpdatePos()
    {
        if (BattleController._instance.EnemyList == null)
        {
            return;
        }
        float distance = Mathf.Infinity;
        foreach (GameObject enemy in BattleController._instance.EnemyList)
        {
            if (enemy != null)
            {
                Vector3 diff = enemy.transform.position - transform.position;
                float curDistance = diff.sqrMagnitude;
                // A strict comparison means the first of two equally near enemies wins.
                if (curDistance < distance)
                {
                    //判断人物与敌人的距离是否相近
                    if (Vector3.Distance(enemy.transform.position, transform.position) < AttackNumber)
                    {
                        AttackTarget = enemy.transform;
                    }
                    distance = curDistance;
                }

            }
        }
    }

    /// <summary>
    /// Same nearest-in-range choice as UpdatePos, but over the reward-level pillars, with an empty
    /// list clearing the target.
    /// </summary>
    void UpdatePillarPos()
    {
        if (RewardLevel.GoldenPillar_1.Count == 0)
        {
            AttackTarget = null;
            return;
        }

        if (AttackTarget != null)
        {
            //如果当前AttackTarget存在并且位置小于
            if (AttackTarget.transform.position.y < -1.62f)
            {
                AttackTarget = null;
            }
        }
        
        

        float distance = Mathf.Infinity;
                
        foreach (GameObject pillar in RewardLevel.GoldenPillar_1)
        {

            if (pillar==null)
            {
                continue;
            }

            
            
            
            Vector3 lowerPillarPos = pillar.transform.position;
            // Pillar height is flattened to 0 before measuring, while the player's own height is
            // kept, so vertical pillar movement does not change which pillar counts as nearest.
            lowerPillarPos.y = 0;
            if (pillar!=null)
            {
                Vector3 diff = lowerPillarPos - transform.position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    //判断人物与敌人的距离是否相近
                    if (Vector3.Distance(lowerPillarPos, transform.position) < AttackNumber)
                    {
                        AttackTarget = pillar.transform;
                    }
                    distance = curDistance;
                }
            }
        }
    }
}
