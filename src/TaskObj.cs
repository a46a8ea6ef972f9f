/*
 * Drives one task row. ID indexes three parallel arrays of text, gold reward and target, and
 * progress comes from PlayeData.GetTaskTargetData()[ID]. Claiming pays the reward, marks the
 * progress 999999 and shows an ad prompt. Watching the video swaps this task for an id not in the
 * saved three-task list and zeroes progress for this id and for ids outside that list. It then
 * redraws the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskObj : MonoBehaviour
{
    /// <summary>
    /// 0  击杀敌人
    /// 1  击杀BoSS
    /// 2  通关15关
    /// 3  生存波数
    /// 4  通关20关
    /// 5  生存波数
    /// 6  杀敌
    /// 7  获取金币
    /// </summary>
    //=======================任务,任务条件,任务状态，任务奖励，任务状态==========================
    private string[] TaskIntroduce = new string[] { "击杀 2500 名敌人", "杀死 1 个Boss", "通关 15 关", "通过副本 40 次生存波数", "通关 20 关",
                                                            "通过副本 30 次生存波数","击杀 1000 敌人", "获得 25000 金币" };
    /// <summary>
    /// Gold reward per task ID, in the same order as TaskIntroduce and TaskCondition.
    /// </summary>
    private int[] TaskGold = new int[] { 7500, 2500, 3000, 4000, 5000, 3000, 3500, 3000 };
    private int[] TaskCondition = new int[] { 2500, 1, 15, 40, 20, 30, 1000, 25000 };

    public int ID;
    public Text TaskIntroduceTxt;
    public Text GoldTxt;
    public Image ProgressImg;
    public Text ProgressNum;
    public Button Complete;
    //广告看完后
    public GameObject Ads;
    private List<int> TaskID;
    // Start is called before the first frame update
    void Start()
    {
        // 999999 marks a task that has already been claimed, so the ad prompt shows at once.
        if (PlayeData.GetTaskTargetData()[ID] == 999999)
        {
            Ads.SetActive(true);
        }
        //任务文本
        TaskIntroduceTxt.text = TaskIntroduce[ID];
        //任务奖励
        GoldTxt.text = TaskGold[ID].ToString();
        //任务进度
        ProgressImg.fillAmount = Mathf.Lerp(0, 1, (float)PlayeData.GetTaskTargetData()[ID] / (float)(TaskCondition[ID]));
        ProgressNum.text = PlayeData.GetTaskTargetData()[ID] + "/" + TaskCondition[ID];
        // The claim button is enabled only once the fill reaches 1.
        if (ProgressImg.fillAmount >= 1)
        {
            Complete.interactable = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
       
    }
    /// <summary>
    /// 任务完成
    /// </summary>
    public void OnComplete()
    {
        // The reward is parsed back from the label that Start filled from TaskGold.
        PlayeData.AddGold(int.Parse(GoldTxt.text));
        PlayeData.SetCompleteTaskNum(PlayeData.GetCompleteTaskNum() + 1);
        int[] TaskTarget = PlayeData.GetTaskTargetData();
        Debug.Log(ID + "完成任务ID");
        // Writing 999999 keeps the fill at 1 and lets Start recognise the task as claimed.
        TaskTarget[ID] = 999999;
        PlayeData.SetTaskTargetData(TaskTarget);
        Ads.SetActive(true);
    }
    //========================================广告==========================================
    public void OnAdsRevenue()
    {
        //播放广告
        TopOnManager.Instance.showVideo(OnVideoCallBack);
    }
    /// <summary>
    /// 看完广告
    /// </summary>
    private void OnVideoCallBack()
    {
        Ads.SetActive(false);
        //刷新完任务立马隐藏
        string[] TaskIDs = PlayeData.GetTaskIDData();
        //任务所有ID
        string SaveTaskOne = TaskIDs[0];
        string SaveTaskTwo = TaskIDs[1];
        string SaveTaskThree = TaskIDs[2];
        //所有任务ID
        TaskID = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 };

        for (int i = 0; i < PlayeData.GetTaskIDData().Length; i++)
        {
            // Removing every active id means the replacement differs from all tasks currently
            // listed.
            TaskID.Remove(int.Parse(PlayeData.GetTaskIDData()[i]));
        }

        //刷新完当前任务随机出来的任务
        int index = Random.Range(0, TaskID.Count);
        // The slot holding this ID gets the random replacement, and the list is saved.
        for (int i = 0; i < TaskIDs.Length; i++)
        {
            if (TaskIDs[i] == ID.ToString())
            {
                TaskIDs[i] = TaskID[index].ToString();
                PlayeData.SetTaskIDData(TaskIDs);
            }

        }
        //=============================================================
        //在刷新完任务数据保存的时候，没有被刷新的数据，将数据进行保存，如果数据小于原有数据，不保存
        int[] TaskTarget = PlayeData.GetTaskTargetData();
        //刷新完任务数据保存的改变
        TaskTarget[ID] = 0;
        // Only ids in the captured list keep their progress. With slots 0, 3 and 5 and this task 3
        // replaced by 6, entries 1, 2, 4, 6 and 7 are zeroed by the loop, and entry 3 was already
        // zeroed above.
        for (int i = 0; i < TaskTarget.Length; i++)
        {
            if (i != int.Parse(SaveTaskOne) && i != int.Parse(SaveTaskTwo) && i != int.Parse(SaveTaskThree))
            {
                TaskTarget[i] = 0;
            }
        }
        PlayeData.SetTaskTargetData(TaskTarget);
        Debug.Log(TaskID[index] + "============================" + TaskTarget);
        // ID switches only after both saves, so the text, reward and progress below show the new
        // task.
        ID = TaskID[index];
        //任务文本
        TaskIntroduceTxt.text = TaskIntroduce[ID];

        //任务奖励
        GoldTxt.text = TaskGold[ID].ToString();
        //任务进度=================

        ProgressImg.fillAmount = Mathf.Lerp(0, 1, (float)(PlayeData.GetTaskTargetData()[ID] / TaskCondition[ID]));
        ProgressNum.text = PlayeData.GetTaskTargetData()[ID] + "/" + TaskCondition[ID];

        //完成按钮
        Complete.interactable = false;
    }
}
