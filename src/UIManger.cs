/*
 * Holds references to the game's panels so other scripts can reach them through the static
 * _instance.
 */
using UnityEngine;
public class UIManger : MonoBehaviour
{

    public static UIManger _instance;

    public GameObject MainPanel;
    public GameObject PlayTipsPanel;
    public GameObject WinPanel;
    public GameObject FailWinPanel;
    public GameObject LoginPanel;
    public GameObject SkillPanel;
    public GameObject ExistencePanel;
    public GameObject RewardLevelPanel;
    public GameObject BattlePanel;
    public GameObject BossPanel;
    public GameObject SetPanel;
    public GameObject NoviceGuidePanel;
    public GameObject CopyPanel;
    public GameObject OfflineRevenuePanel;
    public GameObject TaskPanel;
    public GameObject Gif;

    void Awake()
   { 
    }
    // Use this for initialization
    void Start()
    {
        // Set in Start, not Awake, so scripts that read _instance in their own Awake may see null;
        // the first instance wins.
        if (_instance == null)
        {
            _instance = this;

        }
    }
    void Update()
    {
        
    }
}
