/*
 * Marks a reward level. Awake keeps the first instance and sets IsRewardLevel. Start flags
 * BattleController, sets LevelType 2, and exposes the inspector GoldenPillar list as the static
 * GoldenPillar_1, which other classes add to and remove from.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardLevel : MonoBehaviour
{
    public static RewardLevel _instance;
    public List<GameObject> GoldenPillar;//金柱列表
    public static List<GameObject> GoldenPillar_1;
    public static int GoldIndex;
    public static int EffectGoldNum;
    public static bool IsRewardLevel;
    private void Awake()
    {
        if (RewardLevel._instance == null)
        {
            RewardLevel._instance = this;
        }
        Debug.Log("============================" + RewardLevel._instance);
        IsRewardLevel = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        BattleController._instance.IsRewardLevel = true;
        BattleController.LevelType = 2;
        // Both names refer to the same List object, so changes through GoldenPillar_1 also show in
        // the inspector list.
        GoldenPillar_1 = GoldenPillar;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
