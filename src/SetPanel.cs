/*
 * Drives a settings panel that shows the player's gold and toggles sound and vibration. Each
 * setting is stored through PlayeData as 0 for on and any other value for off. The value is
 * mirrored into the AudioManager and BattleController singletons. OnEnable re-syncs the on/off
 * images with the stored values each time the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : MonoBehaviour
{
    public Text GoldNum;
    //====================音效=============================================
    public GameObject SonndON;
    public GameObject SonndOFF;
    //====================震动==========================================
    public GameObject ShockON;
    public GameObject ShockOFF;
    public Button Evaluate;
    public Button MoreGame;

    private void OnEnable()
    {
        //是否开启音效
        SetSoundImage(PlayeData.GetSound());
        //是否开启震动
        SetShockImage(PlayeData.GetShock());
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so gold changed elsewhere shows up while the panel stays open.
        GoldNum.text = PlayeData.GetGold().ToString();
       
    }
   
   
    /// <summary>
    /// 开启或关闭音效
    /// </summary>
    public void OnSonnd()
    {
        //播放按钮点击音效
        AudioManager._instance.PlayButtonAudioClick();
        // A stored 0 means sound is on, so this click turns it off: it sets IsCloseAudio, saves 1
        // and shows the OFF object. The else branch reverses all three.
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
    /// <summary>
    /// 开启或关闭震动
    /// </summary>
    public void OnShock()
    {
        //播放 按钮点击 音效
        AudioManager._instance.PlayButtonAudioClick();
        // Same toggle as sound, but the flag lives on BattleController: stored 0 (on) becomes 1
        // (off) with IsCloseShock set true.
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
	public void OnClose()
    {
        //播放按钮点击音效
        AudioManager._instance.PlayButtonAudioClick();
        // Only hides the panel; OnEnable refreshes both toggle images the next time it is
        // activated.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 音效设置
    /// </summary>
    private void SetSoundImage(int index)
    {
        // Any non-zero index counts as off, so only 0 shows the ON object.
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
    /// <summary>
    /// 震动设置
    /// </summary>
    /// <param name="index"></param>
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
