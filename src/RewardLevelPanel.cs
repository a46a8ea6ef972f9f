/*
 * Shows the reward level's running total, which is the pillar gold truncated to an int plus the
 * chest gold. It ends the level once RewardLevel's GoldenPillar_1 list exists and is empty.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 奖励关面板：金柱每次命中加0.5，宝箱加100，全部打完后胜利
/// </summary>
public class RewardLevelPanel : MonoBehaviour
{
    public static RewardLevelPanel _instance;
    public static float Gold;//金柱金币
    public int AddGold;//宝箱金币
    public Text GoldNum;
    public GameObject GoldEffect;//加金币特效

    private void OnEnable()
    {
        _instance = this;
        // Both totals reset each time the panel is enabled.
        Gold = 0;
        AddGold = 0;
    }

    void Update()
    {
        GoldNum.text = GetTotal().ToString();
        if (RewardLevel.GoldenPillar_1 != null && RewardLevel.GoldenPillar_1.Count == 0)
        {
            Win();
        }
    }

    int GetTotal()
    {
        // Example: Gold 2.5 and AddGold 100 give 102.
        return (int)Gold + AddGold;
    }

    public void AddGoldAnim()
    {
        GoldEffect.SetActive(false);
        GoldEffect.SetActive(true);
    }

    void Win()
    {
        if (BattleController._instance.IsFail)
        {
            return;
        }
        UIWinPanel.WinGold = GetTotal();
        UIManger._instance.WinPanel.SetActive(true);
        // Deactivating the panel stops Update, so a win is taken once per enable.
        gameObject.SetActive(false);
        BattleController._instance.IsWin = true;
        CameraShareScript.State = 4;
        BattleController._instance.DanceNum = Random.Range(4, 7);
        PlayeData.SetLevel(PlayeData.GetLevel() + 1);
    }
}
