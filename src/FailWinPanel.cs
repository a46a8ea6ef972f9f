/*
 * Shows the failure screen. On enable it logs the fail event, hides the banner, may call
 * showChaping, grants 30 gold and disables the joystick. While the screen is open it refreshes
 * gold and spawns a failure effect at a random preset spot every half second. Closing it, directly
 * or after a watched video adds 90 more gold, clears the effects, rebuilds the player and restarts
 * the saved level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FailWinPanel : MonoBehaviour
{
    public Text GoldNumber;
    public Text RewardGold;
    public Text VideoGold;
    public List<Transform> FailEffectPos;//失败UI特效位置
    public Transform FailEffectParent;//失败UI特效位置父物体
    private float LoadEffectTime = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {        
        GoldNumber.text = PlayeData.GetGold().ToString();

        LoadEffectTime -= Time.deltaTime;
        if(LoadEffectTime <= 0)
        {
            LoadEffectTime = 0.5f;
            FailEffect();
        }
    }
    private void OnEnable()
    {
        if(BattleController.LevelType == 4)
        {
            TdScenes.event_lv(2, "副本" + BattleController._instance.LevelObj.name, "");
        }
        else
        {
            TdScenes.event_lv(2, "关卡" + PlayeData.GetLevel(), "");
        }
        
        
        TopOnManager.Instance.bannerVisible(false);
        if (PlayeData.GetInternalPurchase() != 1)
        {
            TopOnManager.Instance.showChaping();
        }
        // Zero makes the first effect spawn on the first Update after opening.
        LoadEffectTime = 0;
        PlayeData.AddGold(30);
        RewardGold.text = "30";
        VideoGold.text = "90";
        BattleController._instance.moveJoystick.enabled = false;
    }

    //点击视频领取奖励
    public void OnVideo()
    {
        TopOnManager.Instance.showVideo(OnVideoCallBack);
    }

    //视频回调
    private void OnVideoCallBack()
    {
        PlayeData.AddGold(90);
        StartCoroutine(UpClose());
    }
    //更新关闭按钮不然会跳转页面
    private IEnumerator UpClose()
    {
        yield return null;
        OnClose(1);
    }
    //关闭按钮
    public void OnClose(int index)
    {
        // Index 1 marks the call from the video path, which skips the click sound.
        if (index != 1)
        {
            AudioManager._instance.PlayButtonAudioClick();
        }
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // walks the children by index.
        for(int i = 0; i < FailEffectParent.childCount; i++)
        {
            Destroy(FailEffectParent.GetChild(i).gameObject);
        }

        if (PlayeData.GetLevel() == 1)
        {
            BattleController._instance.moveJoystick.enabled = true;
        }
        ExistenceLevel.ExistenceIndex = 0;
        Object.DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        this.gameObject.SetActive(false);
        //开始游戏
        BattleController._instance.Initialization(0, PlayeData.GetLevel());
        
    }
    //失败特效
    private void FailEffect()
    {
        GameObject Obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/FailEffect"));
        // Integer Range excludes 11, so the index is 0–10 and FailEffectPos needs at least 11
        // entries.
        int index = Random.Range(0, 11);
        Obj.transform.SetParent(FailEffectParent);
        Obj.transform.localPosition = FailEffectPos[index].localPosition;
    }
    
}
