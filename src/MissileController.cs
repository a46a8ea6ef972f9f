/*
 * Moves a pooled missile forward and handles its hit. Type 0 is aimed at enemies: on contact it
 * stops, shows BlastEffect, whose MissileBlast trigger deals the damage, and hides the Missile
 * mesh. Any other type hits the player or teammates and applies damage itself. Each is recycled 3
 * seconds after Start or Spawn, or 0.8 seconds after a hit, whichever comes first.
 */
using UnityEngine;

public class MissileController : MonoBehaviour, IControl
{
    public int Type;
    public float Speed=5f;
    public float AttackNum = 10f;
    public GameObject Target;
    public GameObject BlastEffect;
    public GameObject Missile;
    /// <summary>
    /// bet自身倍数
    /// </summary>
    public int SelfLevel = 1;
    public AudioSource BlastAudio;
    bool SniperAttack;
    bool loadMissile;
    float DeleteTime = 3f;
    float DeleteColTime = 0.8f;
    bool IsCollider=false;
    void Start()
    {
        Damage();
        loadMissile = true;
    }
    void Damage()
    {
        if (Type == 0)
        {
            // E.g. attack level 2 and SelfLevel 1 give 16; other types use 10 plus the saved
            // level.
            AttackNum = (10 + PlayeData.GetAttackLevel() * 3) * SelfLevel;
        }
        else
        {
            AttackNum = 10+PlayeData.GetLevel();
        }
    }
    void Update()
    {
        if (!SniperAttack)
        {
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);
        }

        if (loadMissile)
        {
            DeleteTime -= Time.deltaTime;
            if (DeleteTime <= 0)
            {
                DeleteSelf();
            }
        }

        if (IsCollider)
        {
            DeleteColTime -= Time.deltaTime;
            if (DeleteColTime <= 0)
            {
                DeleteSelf();
            }
        }
    }



    /// <summary>
    /// 生成方法组合代替构造方法
    /// 自身生成方法 清空自身至初始状态
    /// </summary>
    public void Spawn()
    {
        loadMissile = true;
        SniperAttack = false;
        BlastEffect.SetActive(false);
        // Resetting the blast type here is needed because an enemy-missile hit sets it to 1.
        BlastEffect.GetComponent<MissileBlast>().Type = 0;
    }
    

    /// <summary>
    /// 自身删除方法
    /// </summary>
    private void DeleteSelf()
    {
        // Restores the mesh and both timers so the pooled object starts clean.
        Missile.SetActive(true);
        loadMissile = false;
        DeleteTime = 3f;
        IsCollider = false;
        DeleteColTime = 0.8f;
        PoolControl.Instance.UnSpawn(gameObject);
    }

    public void UnSpawn()
    {

    }


    void OnTriggerEnter(Collider collider)
    {
        if(Type == 0)
        {
            if (collider.tag == "Enemy")
            {
                SniperAttack = true;
                BlastEffect.SetActive(true);
                IsCollider = true;
                Missile.SetActive(false);
                PlayBlastAudioClick();
                
            }
        }
        else
        {
            if (collider.tag == "Player"|| collider.tag == "Teammate")
            {
                Damage();
                // The player is skipped while any teammate remains, so the missile keeps flying
                // toward others.
                if(collider.tag == "Player" && BattleController._instance.TeammateList.Count > 0)
                {
                    return;
                }
                SniperAttack = true;
                BlastEffect.GetComponent<MissileBlast>().Type = 1;
                if (collider.GetComponent<Health>().Hp >= 0)
                {
                    collider.GetComponent<Health>().RefreshHp(AttackNum);
                }
                    IsCollider = true;
                Missile.SetActive(false);
            }
        }
       
    }

    public void PlayBlastAudioClick()
    {
        if (AudioManager._instance.IsCloseAudio)
        {
            return;
        }
        BlastAudio.Play();
    }
}
