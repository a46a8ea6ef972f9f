/*
 * Runs the victory panel shown when a level ends. Each time the panel is enabled it logs a level
 * event, hides the banner, shows an interstitial unless the purchase flag is 1, plays the win
 * sound and grants a base gold reward. Level type 4 gets its reward from UpCopy, and a newly
 * reached entry also shows its unlocked skill icons. Watching the rewarded video grants three
 * times the base amount on top, then closes the panel a frame later. Closing either shows the
 * reward panel first or calls SwitchLevel, which respawns the player and starts the current level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIWinPanel : MonoBehaviour
{
    public Text GoldNumber;//总的金额

    public Text RewardGold;//奖励的金额
    public Text VideoGold;//视频的金额
    /// <summary>
    /// Static, so it holds its value across instances. It sets the reward when
    /// RewardLevel.IsRewardLevel is true, and SwitchLevel clears it to 0.
    /// </summary>
    public static int WinGold;//获取勝利的金幣

    public GameObject BoosWin;//關卡勝利提示

    public GameObject CopyWin;//副本勝利
    public GameObject CopyReward;//副本獎勵
    public GameObject CopyRewardClose;//副本獎勵關閉
    /// <summary>
    /// Rebuilt on every UpCopy call, and indexed by entry number minus one.
    /// </summary>
    private List<int> CopyGold;//副本獎勵列表
    /// <summary>
    /// Set by UpCopy early in OnEnable, before the reward block of the same method reads it. The
    /// video callback reads it again later.
    /// </summary>
    private int CopyGoldNumber;//副本奖励数值
    private List<int> UnlockList;//解鎖技能列表
    public List<Image> UnlockListIcon;//解鎖技能Icon列表


    /// <summary>
    /// 是否是開啟新的關卡
    /// </summary>
    private bool IsLevelOpen;


    // Use this for initialization  
    void Start()
    {
    }
    /// <summary>
    /// Boss banner countdown in seconds. It only runs while the panel is active and LevelType is 3,
    /// and OnClose resets it for the next boss win.
    /// </summary>
    float BossWinTime = 3.5f;
    // Update is called once per frame  
    void Update()
    {
        // Refreshed every frame, so the total shows gold added by OnEnable and by the video
        // callback without any explicit update call.
        GoldNumber.text = PlayeData.GetGold().ToString();


        if (BattleController.LevelType == 3)
        {
            BossWinTime -= Time.deltaTime;
            if (BossWinTime <= 0)
            {
                BoosWin.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        if (BattleController.LevelType == 4)
        {

            TdScenes.event_lv(1, "副本"+BattleController._instance.LevelObj.name, "");
            if (PlayeData.GetInternalPurchase() != 1)
            {
                Demo.TopOnManager.Instance.showChaping();
            }

            UnlockList = new List<int>() { 3, 1, 1, 2, 1 };
            // The level object's name must be a number from 1 to 5, because UnlockList and
            // CopyGold each have five entries. A non-numeric name throws FormatException. A number
            // outside that range throws ArgumentOutOfRangeException.
            int LevelCopyNum = int.Parse(BattleController._instance.LevelObj.name);

            // A name equal to the stored entry count marks a first clear. For example, with name
            // "3" and GetCopyNum() equal to 3, the unlock count is UnlockList[2] = 1 and
            // UpCopy(0,2) gives 1200. Any other count gives UpCopy(1,2) = 600.
            if (LevelCopyNum == PlayeData.GetCopyNum())//新解鎖的關卡
            {
                IsLevelOpen = true;//開啓新的關卡
                int CopyUnlockNum = UnlockList[LevelCopyNum - 1];
                CopyWin.SetActive(true);
                // Hides every icon so that only the count chosen by UpUnlockSkill shows. The list
                // needs at least 3 entries, because 3 is the largest unlock count.
                for (int i = 0; i < UnlockListIcon.Count; i++)
                {
                    UnlockListIcon[i].gameObject.SetActive(false);
                }
                UpUnlockSkill( LevelCopyNum, CopyUnlockNum);
                UpCopy(0,LevelCopyNum-1);
            }
            else
            {
                UpCopy(1, LevelCopyNum-1);
            }

        }
        else
        {
            BattleController._instance.RefreshTaskTarget(2, 0);
            TdScenes.event_lv(1,"关卡"+ PlayeData.GetLevel(), "");
        }
        Demo.TopOnManager.Instance.bannerVisible(false);

        //退场
        if (PlayeData.GetExistenceNum() > 0)//是否是退场动画
        {

            if (PlayeData.GetInternalPurchase() != 1)
            {
                Demo.TopOnManager.Instance.showChaping();
            }


        }
        else
        {
            if (PlayeData.GetInternalPurchase() != 1)
            {
                Demo.TopOnManager.Instance.showChaping();
            }

        }
        AudioManager._instance.PlayGameWinAudioClick();
        //领主
        if (RewardLevel.IsRewardLevel)
        {
            PlayeData.AddGold(WinGold);
            RewardGold.text = WinGold.ToString();
            // The displayed video amount is triple the base. OnVideoCallBack adds that triple in
            // addition to the base already granted here.
            VideoGold.text = (WinGold* 3).ToString();
        }
        else
        {
            if (BattleController.LevelType == 3)
            {
                BoosWin.SetActive(true);
                PlayeData.AddGold(800);
                RewardGold.text = "800";
                VideoGold.text = "2400";
            }
            else if (BattleController.LevelType == 4)//副本
            {
                PlayeData.AddGold(CopyGoldNumber);
                RewardGold.text = CopyGoldNumber.ToString();
                VideoGold.text = (CopyGoldNumber * 3).ToString();
            }
            else
            {
                PlayeData.AddGold(300);
                this.RewardGold.text = "300";
                VideoGold.text = "900";
            }

        }
    }

    /// <summary>
    /// 視頻獎勵
    /// </summary>
    public void OnVideo()
    {
        Demo.TopOnManager.Instance.showVideo(OnVideoCallBack);
    }
    private void OnVideoCallBack() { 
        if (RewardLevel.IsRewardLevel)
        {
            if (RewardLevel.IsRewardLevel)
            {
                PlayeData.AddGold(WinGold*3);
            }
            else
            {
                PlayeData.AddGold(900);
            }
        }
        else
        {
            if (BattleController.LevelType == 3)
            {
                PlayeData.AddGold(2400);
            }else if (BattleController.LevelType == 4)//副本
            {
                PlayeData.AddGold(CopyGoldNumber * 3);
            }
            else
            {
                PlayeData.AddGold(900);
            }
        }
        // Closing is deferred through a coroutine rather than called directly.
        StartCoroutine(UpClose());
 }
    IEnumerator  UpClose()
    {
        // Waits one frame, then closes with index 1, which skips the button click sound.
        yield return null;
        OnClose(1);
    }
    
    /// <summary>
    /// 副本的奖励点击
    /// </summary>
    public void OnCopyReward()
    {

        CopyReward.SetActive(false);
        SwitchLevel();
    }

    /// <summary>  
    /// 点击关闭按钮  
    /// </summary>  
    public void OnClose(int index)
    {
        if (BattleController.LevelType == 4)
        {
            // On a first clear, the first close shows the reward panel and clears the flag.
            // OnCopyReward then performs the level switch.
            if (IsLevelOpen)
            {
                CopyReward.SetActive(true);
                IsLevelOpen = false;
            }
            else
            {
                SwitchLevel();
            }
            CopyWin.SetActive(false);
        }
        else
        {
            if (BattleController.LevelType == 3)//BOSS発生
            {
                BossWinTime = 3.5f;
            }
            if (PlayeData.GetLevel() == 5)//第5関に入ら後、チュートリアルを再開
            {
                UIManger._instance.NoviceGuidePanel.SetActive(true);
            }
            if (PlayeData.GetLevel() == 11)//第11関に入ら後、チュートリアルを再開
            {
                UIManger._instance.NoviceGuidePanel.SetActive(true);
            }
            SwitchLevel();
        }
        if (index != 1)
        {
            AudioManager._instance.PlayButtonAudioClick();
        }

    }

    /// <summary>
    /// 进入新祂关卡
    /// </summary>
    private void SwitchLevel()
    {
        WinGold = 0;
        ExistenceLevel.ExistenceIndex = 0;
        // Removes the old player at once, before LoadPlayer creates the new one. A plain Destroy
        // would leave it in place until the end of the frame.
        DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        // The panel is deactivated before the battle is reinitialised, so the next win enables it
        // again and OnEnable runs anew.
        this.gameObject.SetActive(false);
        BattleController._instance.Initialization(0, PlayeData.GetLevel());
    }
    /// <summary>
    /// 解锁技能
    /// </summary>
    private void UpUnlockSkill(int level, int index)
    {
        // The level picks the first sprite number: 1 gives 5, 2 gives 8, 3 gives 9, 4 gives 10 and
        // 5 gives 12. Index icons then load consecutive "Skill/<n>" sprites, so level 1 with index
        // 3 shows Skill/5, 6 and 7. Any other level shows nothing.
        int number = 0;
        if (level == 1)
        {
            number = 5;
            for (int i = 0; i < index; i++)
            {
                Sprite icon= Resources.Load<Sprite>("Skill/" + number);
                UnlockListIcon[i].gameObject.SetActive(true);
                UnlockListIcon[i].sprite = icon;
                number++;
            }
        }else if (level == 2)
        {
            number = 8;
            for (int i = 0; i < index; i++)
            {
                Sprite icon = Resources.Load<Sprite>("Skill/" + number);
                UnlockListIcon[i].gameObject.SetActive(true);
                UnlockListIcon[i].sprite = icon;
                number++;
            }
        }
        else if (level == 3)
        {
            number = 9;
            for (int i = 0; i < index; i++)
            {
                Sprite icon = Resources.Load<Sprite>("Skill/" + number);
                UnlockListIcon[i].gameObject.SetActive(true);
                UnlockListIcon[i].sprite = icon;
                number++;
            }
        }
        else if (level == 4)
        {
            number = 10;
            for (int i = 0; i < index; i++)
            {
                Sprite icon = Resources.Load<Sprite>("Skill/" + number);
                UnlockListIcon[i].gameObject.SetActive(true);
                UnlockListIcon[i].sprite = icon;
                number++;
            }
        }
        else if (level == 5)
        {
            number = 12;
            for (int i = 0; i < index; i++)
            {
                Sprite icon = Resources.Load<Sprite>("Skill/" + number);
                UnlockListIcon[i].gameObject.SetActive(true);
                UnlockListIcon[i].sprite = icon;
                number++;
            }
        }
    }

    /// <summary>
    /// 副本剩余的碎钻
    /// </summary>
    private void UpCopy(int type,int level)
    {
        CopyGoldNumber = 0;
        //BOSS的奖励
        CopyGold =new List<int>() { 600, 1000, 1200, 2000, 2500 };
        // Integer division halves the reward and drops any remainder, so entry 2 gives 1000/2 =
        // 500 and entry 5 gives 2500/2 = 1250.
        if (type == 1)//失败的情况下
        {
            CopyGoldNumber = CopyGold[level];
            CopyGoldNumber = CopyGoldNumber / 2;//获取关卡的奖励的一半
        }
        else
        {
            CopyGoldNumber = CopyGold[level];
        }
    }

}
