/*
 * Runs a battle HUD that shows gold, wave count and skill level each frame. It fills a bar from
 * the static ProgressDead; when the bar is full, it raises the skill level, doubles the target and
 * opens the skill panel. While IsOpenCopyProgress is set, a second bar first animates up to full
 * and then tracks the boss health. The panel also hosts the pause menu and the sound and vibration
 * toggles, which save their state through PlayeData. OnEnable resets these values, including the
 * public statics.
 */
using UnityEngine;
using UnityEngine.UI;
using Pathfinding;

public class ExistencePanel : MonoBehaviour
{
    public Text GoldTxt;
    public Text WaveTxt;
    public Text SkillTxt;
    public Image imgFillAmount;
    private int SkillNum = 1;

    private bool isPlay;
    /// <summary>
    /// Public static and reset to 0 on enable; the bar is full when this reaches MaxNumber.
    /// </summary>
    public static float ProgressDead;
    private float MaxNumber = 5.0f;
    public static int UIWaveNum = 1;

    public GameObject SuspendBg;
    public GameObject SonndON;
    public GameObject SonndOFF;
    public GameObject ShockON;
    public GameObject ShockOFF;

    public GameObject Copy;
    public GameObject Progress;
    public static bool IsOpenCopyProgress =false;
    public Image CopyimgFillAmount;
    public static float ProgressHp;
    public Text ProgressNum;
    public static float CopyMaxNumber = 5.0f;

    /// <summary>
    /// Progress of the copy bar's intro animation, from 0 to 1.
    /// </summary>
    public static float AppearanceTime = 0.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        AppearanceTime = 0;
        imgFillAmount.fillAmount = 0;
       
        IsOpenCopyProgress = false;
        CopyimgFillAmount.fillAmount = 0;

        SkillNum = 1;
        ProgressDead = 0;
        MaxNumber = 5;
        UIWaveNum = 1;
        SetSoundImage(PlayeData.GetSound());
        SetShockImage(PlayeData.GetShock());
        Progress.SetActive(false);
    }

    private void OnDisable()
    {
        Copy.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        if(IsOpenCopyProgress == true)
        {
            if (AppearanceTime < 1)
            {
                // Advances by a fixed 0.005 per frame, so the intro takes about 200 frames
                // whatever the frame time is.
                AppearanceTime += 0.005f;
                CopyimgFillAmount.fillAmount = Mathf.Lerp(0, 1, AppearanceTime);
                if (AppearanceTime > 1)
                {
                    AppearanceTime = 1;
                }

                // A percentage of 0 hides the number, so it appears only once the intro has begun.
                int temp = (int)((AppearanceTime) * 100);
                if (temp <= 0)
                {
                    Progress.SetActive(false);
                    temp = 0;
                }
                else
                {
                    Progress.SetActive(true);
                }
                ProgressNum.text = "%" + temp;
            }
            else
            {
                // After the intro the bar follows boss Hp over CopyMaxNumber. For example, Hp 2 of
                // 5 gives fill 0.4 and "%40"; at 0 Hp the number is hidden.
                if (BattleController._instance.BossLevelObj != null && CopyMaxNumber > 0)
                {
                    ProgressHp = BattleController._instance.BossLevelObj.GetComponent<Health>().Hp;
                    CopyimgFillAmount.fillAmount = Mathf.Lerp(0, 1, ProgressHp / CopyMaxNumber);
                    int temp = (int)((ProgressHp / CopyMaxNumber) * 100);
                    if (temp <= 0)
                    {
                        Progress.SetActive(false);
                        temp = 0;
                    }
                    ProgressNum.text = "%" + temp;
                }
            }          
        }
        // Copy is turned on only here and turned off only in OnDisable, so in level type 4 it
        // stays shown until the panel closes once the login panel is gone.
        if(UIManger._instance.LoginPanel.activeSelf == false)
        {
            if (BattleController.LevelType == 4)
            {
                Copy.SetActive(true);
            }
        }       

        WaveTxt.text = UIWaveNum + "/" + ExistenceLevel._instance.WaveNumber;
        SkillTxt.text = "LEVEL" + SkillNum;
        
        GoldTxt.text = PlayeData.GetGold().ToString();
        

        //碎片填满
        if (ProgressDead > 0)
        {
            isPlay = true;
        }
        else
        {
            isPlay = false;
        }
        // MaxNumber starts at 5 and doubles at each level up, so the bar fills at 5, then 10, then
        // 20. For example, 5 of 10 shows half.
        if (isPlay)
        {
            imgFillAmount.fillAmount = Mathf.Lerp(0, 1, ProgressDead / MaxNumber);
            if (ProgressDead >= MaxNumber)
            {
                SkillNum++;
                // When the skill level reaches 5, showChaping is called unless the saved purchase
                // flag equals 1.
                if(SkillNum == 5)
                {
                    if (PlayeData.GetInternalPurchase() != 1)
                    {
                        TopOnManager.Instance.showChaping();
                    }
                }                
                // Any progress beyond the threshold is dropped rather than carried over.
                ProgressDead = 0;
                isPlay = false;
                MaxNumber *= 2;
                UIManger._instance.SkillPanel.SetActive(true);
            }

        }
    }
    //关闭页面
    public void OnReturn()
    {
        SuspendBg.SetActive(false);
        this.gameObject.SetActive(false);
        UIManger._instance.PlayTipsPanel.SetActive(false);
        AudioManager._instance.PlayButtonAudioClick();
        ExistenceLevel.ExistenceIndex = 0;
        // Destroyed immediately so the old player is gone before LoadPlayer runs.
        Object.DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        BattleController._instance.Initialization(0, PlayeData.GetLevel());
    }

    //设置
    public void OnSuspend()
    {
        AudioManager._instance.PlayButtonAudioClick();
        // A timeScale of 0 freezes time-based updates until OnOpen sets it back to 1.
        Time.timeScale = 0;
        SuspendBg.SetActive(true);
    }
    //返回
    public void OnOpen()
    {
        AudioManager._instance.PlayButtonAudioClick();
        Time.timeScale = 1;
        SuspendBg.SetActive(false);
    }
    //声音
    public void OnSonnd()
    {
        AudioManager._instance.PlayButtonAudioClick();
        // A saved 0 means sound on, since SetSoundImage(0) shows the ON icon; pressing while it is
        // 0 mutes and stores 1, and pressing again reverses both.
        if (PlayeData.GetSound() == 0)
        {
            AudioManager._instance.IsCloseAudio = true;
            PlayeData.SetSound(1);
            SetSoundImage(1);
        }
        else
        {
            AudioManager._instance.IsCloseAudio = false;
            PlayeData.SetSound(0);
            SetSoundImage(0);
        }
    }
    //震动
    public void OnShock()
    {
        AudioManager._instance.PlayButtonAudioClick();
        // Vibration uses the same convention, with 0 meaning on.
        if (PlayeData.GetShock() == 0)
        {
            BattleController._instance.IsCloseShock = true;
            PlayeData.SetShock(1);
            SetShockImage(1);
        }
        else
        {
            BattleController._instance.IsCloseShock = false;
            PlayeData.SetShock(0);
            SetShockImage(0);
        }
    }
    private void SetSoundImage(int index)
    {
        if (index == 0)
        {
            SonndON.SetActive(true);
            SonndOFF.SetActive(false);
        }
        else
        {
            SonndON.SetActive(false);
            SonndOFF.SetActive(true);
        }
    }
    private void SetShockImage(int index)
    {
        if (index == 0)
        {
            ShockON.SetActive(true);
            ShockOFF.SetActive(false);
        }
        else
        {
            ShockON.SetActive(false);
            ShockOFF.SetActive(true);
        }
    }
  
}
