/*
 * Drives the boss battle HUD and refreshes gold every frame. For 1.2 seconds after the panel is
 * enabled nothing else happens; after that it re-enables the move joystick. While the static
 * IsOpenProgress flag is set and a boss object exists, it also shows the boss health bar. OnEnable
 * hides the bar and restarts the delay, so every opening begins the same way. OnReturn rebuilds
 * the player and restarts the saved level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossPanel : MonoBehaviour
{
    public Text GoldTxt;
    public GameObject Progress;
    public Image imgFillAmount;
    public static float ProgressHp;
    public Text ProgressNum;
    public static bool IsOpenProgress = false;
    public static float MaxNumber = 5.0f;

    private float AppearanceTime = 1.2f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        Progress.SetActive(false);
        IsOpenProgress = false;
        imgFillAmount.fillAmount = 1;
        AppearanceTime = 1.2f;
    }
    // Update is called once per frame
    void Update()
    {
        GoldTxt.text = PlayeData.GetGold().ToString();
        AppearanceTime -= Time.deltaTime;
        if (AppearanceTime <= 0)
        {
            // Once the delay has run out, this assignment repeats every frame rather than once.
            BattleController._instance.moveJoystick.enabled = true;
        }
        
        if (IsOpenProgress && AppearanceTime <= 0)
        {
            if (BattleController._instance.BossLevelObj != null && MaxNumber > 0)
            {
                ProgressHp = BattleController._instance.BossLevelObj.GetComponent<Health>().Hp;
                Progress.SetActive(true);
                // Lerp clamps the ratio to 0–1. For example, Hp 3 of MaxNumber 5 gives fill 0.6
                // and text "%60". The truncating int cast below is not clamped, so the text can
                // leave that range.
                imgFillAmount.fillAmount = Mathf.Lerp(0, 1,ProgressHp / MaxNumber);
                int temp = (int)((ProgressHp / MaxNumber) * 100);
                ProgressNum.text = "%"+temp;
            }
        }
        
    }
    public void OnReturn()
    {
        this.gameObject.SetActive(false);
        UIManger._instance.PlayTipsPanel.SetActive(false);
        AudioManager._instance.PlayButtonAudioClick();
        ExistenceLevel.ExistenceIndex = 0;
        Object.DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        BattleController._instance.Initialization(0, PlayeData.GetLevel());
    }
}
