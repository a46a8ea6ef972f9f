/*
 * Holds a character's hit points and reacts to damage and death, with behaviour chosen by the
 * numeric type field. Boss health is set in Awake from the saved level, failure flag and
 * carried-over boss health. Player, teammate and enemy health is set in Start from level, upgrade
 * or copy data. RefreshHp subtracts damage and gives feedback for the role. Update runs the death
 * outcome once, guarded by IsDeath.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    public float Hp; //生命值
    public float type; //类型 1为玩家本人 2为队友 3为敌人 5为boss
    public float EnemyType;
    public ParticleSystem BeHitEfect;
    private int LevelNum;
    private int HpLevel;
    private int Group;
    public bool IsDeath;

    Teammate teammate;
    void Awake()
    {
        // In level type 4, copy count 3 gives 5000 * 3 = 15000, which is also saved as carried
        // boss health. At level 5 the boss has 15000, or 7500 after a recorded failure. Above
        // level 5 it is 15000 plus the saved value, and that sum is saved back. After a failure
        // the sum is halved instead, and the flag is cleared. Below level 5 the inspector value is
        // kept.
        if (type==5)
        {
            if (BattleController.LevelType==4)
            {
                Hp = 5000;
                Hp *= PlayeData.GetCopyNum();
                PlayeData.SetBossHpData((int)Hp);
                return;
            }
            else
            {
                if (PlayeData.GetLevel() == 5)
                {
                    if (PlayeData.GetBossFailData() == 1)
                    {
                        Hp = 7500;
                    }
                    else
                    {
                        Hp = 15000;
                    }
                }

                if (PlayeData.GetLevel() > 5)
                {
                    if (PlayeData.GetBossFailData() == 1)
                    {
                        Hp = 15000;
                        Hp += PlayeData.GetBossHpData();
                        Hp /= 2;
                        PlayeData.SetBossFailData(0);
                    }
                    else
                    {
                        Debug.Log(PlayeData.GetBossHpData());
                        Hp = 15000;
                        Hp += PlayeData.GetBossHpData();
                        PlayeData.SetBossHpData((int)Hp);
                    }
                }
            }
            

            Debug.Log(PlayeData.GetBossHpData() + "上一波Boss生命");
        }
    }
    void Start()
    {
        if (type == 1)
        {
            // Example: character level 3 with health upgrade 2 gives 20 * 3 * 2 + 2 * 5 = 130.
            Hp = 20 * GetComponent<PlayerController>().Level * 2;
            Hp += PlayeData.GetHpLevel() * 5;
        }

        if (type == 2)
        {
            Hp = 20 * GetComponent<Teammate>().Level * 2;
            Hp += PlayeData.GetHpLevel() * 5;
            teammate = GetComponent<Teammate>();
        }

        // Enemies also copy their group from EnemyMelee so RefreshHp can alert that group. Outside
        // level type 4, at level 4: type 1 gets 3 + 8 = 11, type 2 gets 100 + 20 = 120, and type 3
        // gets 200 + 20 = 220. At level 3, type 3 gets 50 + 15 = 65.
        if (type == 3)
        {
            if (EnemyType == 1)
            {
                Group = GetComponent<EnemyMelee>().EnemyGroup;
                if (BattleController.LevelType == 4)
                {
                    Hp = 3 * PlayeData.GetCopyNum() * 2; 
                }
                else
                {
                    Hp = 3;
                    Hp += PlayeData.GetLevel() * 2;
                }
            }
            else if (EnemyType == 2)
            {
                Group = GetComponent<EnemyMelee>().EnemyGroup;

                if (BattleController.LevelType==4)
                {
                    Hp = 1000;
                }
                else
                {
                    Hp = 100;
                    Hp += PlayeData.GetLevel() * 5;
                }
            }
            else if (EnemyType == 3)
            {
                Group = GetComponent<EnemyMelee>().EnemyGroup;
                if (BattleController.LevelType == 4)
                {
                    Hp = 100 * PlayeData.GetCopyNum() * 2;
                }
                else
                {
                    
                    if (PlayeData.GetLevel() == 3)
                    {
                        Hp = 50;
                    }
                    else
                    {
                        Hp = 200;
                    }
                    Hp += PlayeData.GetLevel() * 5;
                }
                
                
            } 
        }
    }

    /// <summary>
    /// Recomputes full health for the player and teammates with the same formula as Start; other
    /// types are left untouched.
    /// </summary>
    public void UpdateHp()
    {
        if (type == 1)
        {
            Hp = 20 * GetComponent<PlayerController>().Level * 2;
            Hp += PlayeData.GetHpLevel() * 5;
        }

        if (type == 2)
        {
            Hp = 20 * GetComponent<Teammate>().Level * 2;
            Hp += PlayeData.GetHpLevel() * 5;
            teammate = GetComponent<Teammate>();
        }
    }
    /// <summary>
    /// Damage is subtracted with no floor, so Hp can drop below zero; death is handled in Update.
    /// Players and teammates vibrate unless shock is turned off. Enemies publish their group, which
    /// sets that whole group chasing, and play the hit effect. Bosses flash a lighter colour for
    /// 0.5 seconds.
    /// </summary>
    public void RefreshHp(float HurtIndex)
    {
        Hp -= HurtIndex;
        if (type == 1 || type == 2)
        {
            //打开震动
            if (!BattleController._instance.IsCloseShock)
            {
                Handheld.Vibrate();
            }
        }
        if (type == 3)
        {
            BattleController._instance.Group = Group;
            BeHitEfect.Play();
        }

        if (type==5)
        {
            Color color = new Color(1, 0.8235294f, 0.6f, 1);
            GetComponent<MasterBoss>().mat.color = color;
            Invoke("SetMatColor", 0.5f);
        }
    }

    /// <summary>
    /// Restores the boss's base colour, the same value MasterBoss applies in OnEnable.
    /// </summary>
    private void SetMatColor()
    {
        Color color = new Color(1, 0.5411765f, 0.0f, 1);
        GetComponent<MasterBoss>().mat.color = color;
    }

    void Update()
    {
        // A player loss opens the fail panel and hides the battle panels. In level type 3 it also
        // records a boss failure, which halves the next boss's health in Awake. Enemies and bosses
        // report task progress with codes 0 and 1; teammates only mark themselves dead.
        if (Hp <= 0 && !IsDeath)
        {
            if (type == 1)
            {
                Debug.Log("失败");

                BattleController._instance.IsFail = true;
                UIManger._instance.FailWinPanel.SetActive(true);
                UIManger._instance.SkillPanel.SetActive(false);
                UIManger._instance.ExistencePanel.SetActive(false);
                UIManger._instance.RewardLevelPanel.SetActive(false);
                UIManger._instance.BattlePanel.SetActive(false);
                UIManger._instance.BossPanel.SetActive(false);

                if (BattleController.LevelType==3)
                {
                    Debug.Log("boss 失败");
                    PlayeData.SetBossFailData(1);
                }
            }

            if (type == 3)
            {
                BattleController._instance.RefreshTaskTarget(0,0);
            }

            if (type == 5)
            {
                BattleController._instance.RefreshTaskTarget(1, 0);
            }
            IsDeath = true;
        }
    }
}
