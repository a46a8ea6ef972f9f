/*
 * Drives a pooled player bullet. Damage sets its hit value from the saved attack and character
 * levels. Update moves the bullet according to BulletType and recycles it when its lifetime ends,
 * the target is gone or the battle is won. OnTriggerEnter applies damage with a chance of a
 * doubled critical hit. Spawn and DeleteSelf reset the fields that PoolControl reuse depends on,
 * while BattleController._instance supplies win, reward-level and critical-hit state.
 */
using DG.Tweening;
using UnityEngine;

public class BulletController : MonoBehaviour, IControl
{
    public Transform Target;
    public Vector3 ShotgunMoveTarget;
    public float Speed = 20;
    public float AttackNum = 0;
    public int BulletType;
    /// <summary>
    /// 子弹时间
    /// </summary>
    public float BulletDeleteSelf = 3;
    public int SelfLevel = 1;

    bool SniperAttack;
    bool IsCollider;

    GameObject ui;
    Vector3 originOff;
    void Start()
    {
        Damage();
        IsCollider = true;
        originOff = new Vector3(1, 2, 0);
        // Aims at the target, then adds ShotgunMoveTarget.x degrees of yaw for spread. Pitch is
        // zeroed so the bullet stays level.
        transform.LookAt(Target);
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + ShotgunMoveTarget.x, transform.localEulerAngles.z);
    }

    /// <summary>
    /// Runs when the bullet is reused from the pool, re-aiming like Start and re-enabling the
    /// lifetime countdown; Start itself runs only on first activation.
    /// </summary>
    public void Spawn()
    {
        transform.LookAt(Target);
        transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y + ShotgunMoveTarget.x, transform.localEulerAngles.z);
        IsCollider = true;
    }
    private void OnEnable()
    {
    }
    //子弹回收后的执行方法
    public void UnSpawn()
    {
    }

  
    /// <summary>
    /// 删除自身
    /// </summary>
    public void DeleteSelf()
    {
        // Restores defaults before returning to the pool, so a reused bullet has no target, type 0
        // and no sniper pass-through.
        SelfLevel = 1;
        IsCollider = false;
        Target = null;
        BulletType = 0;
        SniperAttack = false;

        PoolControl.Instance.UnSpawn(gameObject);
    }



    void Damage()
    {
        if (SelfLevel > 1)
        {
            SelfLevel += 2;
        }
        // Types 1, 2, 3 and 5 multiply by twice the character level, type 0 adds it and type 4
        // ignores it. With attack level 2 and character level 3, type 0 gives 5+6+6 = 17 and type
        // 3 gives (5+6)*3*2 = 66. Other types keep the current AttackNum.
        switch (BulletType)
        {
            //ak
            case 0:
                AttackNum = 5 + PlayeData.GetAttackLevel() * 3+PlayeData.GetCharacterLevel()*2;
                break;
            //回旋
            case 1:
                AttackNum = (8 + PlayeData.GetAttackLevel() * 3)* PlayeData.GetCharacterLevel() * 2;
                break;
            //狙击
            case 2:
                AttackNum = (10+ PlayeData.GetAttackLevel() * 3) * PlayeData.GetCharacterLevel() * 2;
                break;
            //散弹
            case 3:
                AttackNum =( 5 + PlayeData.GetAttackLevel() * 3) * PlayeData.GetCharacterLevel() * 2;
                break;
            case 4:
                AttackNum =( 8 + PlayeData.GetAttackLevel() *3);
                break;
            //火箭床
            case 5:
                AttackNum = (8 + PlayeData.GetAttackLevel() * 3) * PlayeData.GetCharacterLevel() * 2;
                break;
        }
    }
    

    void Update()
    {
        // A won battle recycles every bullet on its next frame.
        if (BattleController._instance.IsWin)
        {
            DeleteSelf();
            return;
        }
        // The lifetime only counts down while IsCollider is set, which Start and Spawn do.
        if (IsCollider)
        {
            BulletDeleteSelf -= Time.deltaTime;
            if (BulletDeleteSelf <= 0)
            {
                IsCollider = false;
                DeleteSelf();
                return;
            }
        }

        if (Target != null)
        {
            // Shotgun pellets fly straight along their spread heading instead of homing.
            if (BulletType == 3)
            {
                if (IsCollider)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * Speed);
                }
            }
            else
            {
                // After its first enemy hit, a sniper bullet stops homing and flies straight, so
                // it can pass through further enemies.
                if (BulletType == 2 && SniperAttack)
                {
                    transform.Translate(Vector3.forward * Time.deltaTime * Speed);
               }
                else
                {

                    if (BulletType == 5)
                    {
                         // The rocket type re-aims every frame at 0.5 above the target's pivot and
                         // is recycled once the target's Hp reaches 0.
                         transform.LookAt(new Vector3(Target.position.x,Target.position.y+0.5f,Target.position.z));
                        transform.Translate(Vector3.forward * Time.deltaTime * Speed);
                        if (Target.GetComponent<Health>() != null && Target.GetComponent<Health>().Hp <= 0)
                        {
                            DeleteSelf();
                        }
                       
                    }
                    else
                    {
                        // Other bullets home on the target's x and z. In reward levels they also
                        // move to a fixed height of 2.6; otherwise they keep their own height.
                        if (BattleController._instance.IsRewardLevel)
                        {
                            Vector3 targetPos = new Vector3(Target.position.x, 2.6f, Target.position.z);
                            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * Speed);
                        }
                        else
                        {
                            Vector3 targetPos = new Vector3(Target.position.x, transform.position.y, Target.position.z);
                            transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * Speed);
                        }                      
                    }
                }
            }    
        }
        else
        {
            // A missing target recycles the bullet at once.
            DeleteSelf();
        }
    }

    private void Reposition(Transform pos)
    {
        // Takes the critical-hit popup from the pool under the hit enemy with a fixed rotation,
        // then places it one unit along x and two up from the popup's localPosition.
        ui = PoolControl.Instance.Spawn("UI/CriticalHit", pos);
        ui.transform.localEulerAngles = new Vector3(90, 90, -90);
        ui.transform.position = new Vector3(ui.transform.localPosition.x+1, ui.transform.localPosition.y+2, ui.transform.localPosition.z);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == 9)
        {
            DeleteSelf();
        }

        if (collider.tag == "Enemy")
        {
            // Recomputed on each hit so the current saved levels apply.
            Damage();
            if (collider.GetComponent<Health>().Hp >= 0)
            {
                if (BattleController._instance.IsCriticalHit)
                {
                    // Critical chance is 5 percent per CriticalHitIndex, e.g. index 3 tests
                    // Random.Range(0, 100) < 15 for 15 percent. Without the upgrade it is a flat 5
                    // percent. A critical hit deals double AttackNum.
                    int num = BattleController._instance.CriticalHitIndex * 5;
                    if (Random.Range(0, 100) < num)
                    {
                        Reposition(collider.transform);
                        if (BulletType == 1)
                        {
                            collider.GetComponent<Health>().RefreshHp(AttackNum * 2);
                        }
                        else
                        {
                            collider.GetComponent<Health>().RefreshHp(AttackNum * 2);
                        }
                        
                    }
                    else
                    {
                        collider.GetComponent<Health>().RefreshHp(AttackNum);
                    }
                }
                else
                {
                    if (Random.Range(0, 100) < 5)
                    {
                        Reposition(collider.transform);
                        if (BulletType == 1)
                        {
                            collider.GetComponent<Health>().RefreshHp(AttackNum * 2);
                        }
                        else
                        {
                            collider.GetComponent<Health>().RefreshHp(AttackNum * 2);
                        }
                        
                    }
                    else
                    {
                        collider.GetComponent<Health>().RefreshHp(AttackNum);
                    }
                }

            }
            
            // Every type except the sniper is recycled on its first enemy hit.
            if(BulletType != 2)
            {
                DeleteSelf();
            }
            else
            {
                SniperAttack = true;
            }
        }
    }
}
