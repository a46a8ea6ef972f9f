/*
 * Static accessors that read and write persistent game values through GameDataManager, each pair
 * bound to one string key constant. The level, carried boss health, boss failure flag and copy
 * count feed enemy and boss health and damage elsewhere. AddGold also reports task progress before
 * saving. The static members need no instance, and the component's own Start and Update are empty.
 */
using UnityEngine;
public class PlayeData : MonoBehaviour
{
    #region 数据字段
    // 金钱数据
    public const string GoldData = "Gold";
    // 关卡
    public const string Level = "Level";
    // 角色等级
    public const string CharacterLevel = "CharacterLevel";
    // 角色等级（编号）
    public const string CharacterNumber = "CharacterNumber";
    // 攻击等级
    public const string AttackLevel = "AttackLevel";
    // 生命等级
    public const string HpLevel = "AttackNumber";
    // 音效
    public const string SoundData = "Sonnd";
    // 震动
    public const string ShockData = "Shock";
    //新手引导
    public const string NoviceGuide = "NoviceGuide";
    //上一波Boss生命
    public const string BossHpData = "BossHpData";
    //Boss关失败数据
    public const string BossFailData = "BossFailData";
    //关卡下标
    public const string LevelDisplayIndex = "LevelDisplayIndex";
    //存在仿真关卡可通关次数
    public const string NextLevelNum = "NextLevelNum";
    //存在仿真关卡第一天可通关次数
    public const string ExistenceNum = "ExistenceNum";
    //存在仿真关卡解锁技能数据
    public const string SkillUnlockerNum = "SkillUnlockerNum";
    //存在仿真生存关卡
    public const string CopyNum = "CopyNum";
    //存在仿真关卡当前时间
    public const string TimeNowData = "TimeNowData";

    //存在仿真关卡任务目标
    public const string TaskTarget = "TaskTargetData";
    //任务时间开始时间
    public const string TimeTaskNowData = "TimeTaskNowData";
    /// <summary>
    /// Key for the saved task countdown, which is stored as a float rather than an int.
    /// </summary>
    public const string TimeTaskCountDown = "TimeTaskCountDownData";
    //任务ID
    public const string TaskIDData = "TaskIDData";
    //任务完成数
    public const string CompleteTaskNum = "CompleteTaskNumData";
    //内购
    public const string InternalPurchase = "InternalPurchaseData";
    #endregion



    private void Start()
    {
    }

    private void Update()
    {
    }


    public static int GetGold()
    {
        return GameDataManager.GetInt(GoldData);
    }

    public static void SetGold(int index)
    {
        GameDataManager.SetInt(GoldData, index);
    }


    /// <summary>
    /// Current level. Winning a boss fight increments it, and Health and EnemyMelee scale their
    /// numbers from it.
    /// </summary>
    public static void SetLevel(int index)
    {
        GameDataManager.SetInt(Level, index);
    }

    public static int GetLevel()
    {
        return GameDataManager.GetInt(Level);
    }


    public static void SetCharacterLevel(int index)
    {
        GameDataManager.SetInt(CharacterLevel, index);
    }

    public static int GetCharacterLevel()
    {
        return GameDataManager.GetInt(CharacterLevel);
    }


    public static void SetCharacterNumber(int index)
    {
        GameDataManager.SetInt(CharacterNumber, index);
    }

    public static int GetCharacterNumber()
    {
        return GameDataManager.GetInt(CharacterNumber);
    }


    public static void SetAttackLevel(int index)
    {
        GameDataManager.SetInt(AttackLevel, index);
    }

    public static int GetAttackLevel()
    {
        return GameDataManager.GetInt(AttackLevel);
    }


    public static void SetHpLevel(int index)
    {
        GameDataManager.SetInt(HpLevel, index);
    }

    /// <summary>
    /// Health upgrade level; each point adds 5 to player and teammate health.
    /// </summary>
    public static int GetHpLevel()
    {
        return GameDataManager.GetInt(HpLevel);
    }
    public static int GetSound()
    {
        return GameDataManager.GetInt(SoundData);

    }

    public static void SetSound(int index)
    {
        GameDataManager.SetInt(SoundData, index);

    }

    public static int GetShock()
    {
        return GameDataManager.GetInt(ShockData);

    }

    public static void SetShock(int index)
    {
        GameDataManager.SetInt(ShockData, index);
    }



    public static int GetNoviceGuide()
    {
        return GameDataManager.GetInt(NoviceGuide);

    }

    public static void SetNoviceGuide(int index)
    {
        GameDataManager.SetInt(NoviceGuide, index);
    }

    /// <summary>
    /// Boss health carried between boss fights. Above level 5 with no recorded failure, each boss
    /// gets 15000 plus this value and saves the sum, so starting from 0 the bosses go 15000, 30000,
    /// 45000. A level-type-4 boss overwrites it with its own total.
    /// </summary>
    public static int GetBossHpData()
    {
        return GameDataManager.GetInt(BossHpData);
    }
    public static void SetBossHpData(int index)
    {
        GameDataManager.SetInt(BossHpData, index);

    }
    /// <summary>
    /// Boss failure flag, set to 1 after losing a level-type-3 fight. It halves the next boss's
    /// health and is cleared by the next fight above level 5 or by a win.
    /// </summary>
    public static int GetBossFailData()
    {
        return GameDataManager.GetInt(BossFailData);
    }

    public static void SetBossFailData(int index)
    {
        GameDataManager.SetInt(BossFailData, index);

    }
    public static void SetLevelDisplayIndex(int index)
    {
        GameDataManager.SetInt(LevelDisplayIndex, index);
    }
    public static int GetLevelDisplayIndex()
    {
        return GameDataManager.GetInt(LevelDisplayIndex);
    }

    public static void SetNextLevelNum(int index)
    {
        GameDataManager.SetInt(NextLevelNum, index);
    }
    public static int GetNextLevelNum()
    {
        return GameDataManager.GetInt(NextLevelNum);
    }

    public static void SetExistenceNum(int index)
    {
        GameDataManager.SetInt(ExistenceNum, index);
    }
    /// <summary>
    /// Existence pass count; each boss win from level 41 up adds one.
    /// </summary>
    public static int GetExistenceNum()
    {
        return GameDataManager.GetInt(ExistenceNum);
    }

    public static void SetSkillUnlockerNum(int index)
    {
        GameDataManager.SetInt(SkillUnlockerNum, index);
    }
    public static int GetSkillUnlockerNum()
    {
        return GameDataManager.GetInt(SkillUnlockerNum);
    }

    public static void SetCopyNum(int index)
    {
        GameDataManager.SetInt(CopyNum, index);
    }
    /// <summary>
    /// Copy count that multiplies enemy damage, enemy health and boss health in level type 4.
    /// </summary>
    public static int GetCopyNum()
    {
        return GameDataManager.GetInt(CopyNum);
    }


    /// <summary>
    /// Reports the amount to task tracking with code 7, then adds it to the saved gold.
    /// </summary>
    public static void AddGold(int num)
    {
        BattleController._instance.RefreshTaskTarget(7, num);
        SetGold(GetGold() + num);
    }
    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="num"></param>
    public static void deleteGold(int num)
    {
        // Subtracts with no lower bound, so any affordability check belongs to the caller.
        SetGold(GetGold() - num);
    }


    public static string GetTimeNowData()
    {
        return GameDataManager.GetString(TimeNowData);
    }

    public static void SetTimeNowData(string index)
    {
        GameDataManager.SetString(TimeNowData, index);
    }
    public static int[] GetTaskTargetData()
    {
       // The task targets are stored together as one int array under a single key.
       return GameDataManager.GetIntArray(TaskTarget);
    }

    public static void SetTaskTargetData(int[] index)
    {
        GameDataManager.SetIntArray(TaskTarget, index);
    }


    public static string GetTimeTaskNowData()
    {
        return GameDataManager.GetString(TimeTaskNowData);
    }

    public static void SetTimeTaskNowData(string index)
    {
        GameDataManager.SetString(TimeTaskNowData, index);
    }
    public static float GetTimeTaskCountDown()
    {
        return GameDataManager.GetFloat(TimeTaskCountDown);
    }

    public static void SetTimeTaskCountDown(float index)
    {
        GameDataManager.SetFloat(TimeTaskCountDown, index);
    }

    public static string[] GetTaskIDData()
    {
        // Task IDs are stored together as one string array under a single key.
        return GameDataManager.GetStringArray(TaskIDData);
    }

    public static void SetTaskIDData(string[] index)
    {
        GameDataManager.SetStringArray(TaskIDData, index);
    }
    public static int GetCompleteTaskNum()
    {
        return GameDataManager.GetInt(CompleteTaskNum);
    }

    public static void SetCompleteTaskNum(int index)
    {
        GameDataManager.SetInt(CompleteTaskNum, index);
    }

    public static int GetInternalPurchase()
    {
        return GameDataManager.GetInt(InternalPurchase);
    }

    public static void SetInternalPurchase(int index)
    {
        GameDataManager.SetInt(InternalPurchase, index);
    }
}
