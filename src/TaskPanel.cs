/*
 * Shows three daily tasks. When fewer than three task IDs are saved, or the battle controller
 * flags a refresh, it draws three distinct IDs from 0 to 7, clears task progress and restarts the
 * countdown. The countdown coroutine is restarted only when the old one had finished. It then
 * gives each TaskObj its saved ID and resends Start on later openings, while Update shows the
 * controller's remaining hours and minutes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日任务面板：没有任务或倒计时结束时重新抽取三个任务
/// </summary>
public class TaskPanel : MonoBehaviour
{
    public List<TaskObj> TaskObjList;
    public Text TimeTxt;//剩余时间
    private bool IsOpened;

    private void OnEnable()
    {
        BattleController battle = BattleController._instance;
        if (PlayeData.GetTaskIDData().Length < 3 || battle.IsTaskRefresh)
        {
            List<int> TaskID = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 };
            string[] ids = new string[3];
            for (int i = 0; i < ids.Length; i++)
            {
                // Removing each drawn ID keeps the three distinct. For example, drawing index 2
                // from {0..7} gives 2 and leaves seven IDs.
                int index = Random.Range(0, TaskID.Count);
                ids[i] = TaskID[index].ToString();
                TaskID.RemoveAt(index);
            }
            PlayeData.SetTaskIDData(ids);
            // Eight zeroed entries, as many as the task IDs 0 to 7.
            PlayeData.SetTaskTargetData(new int[8]);
            //新任务从头开始：关掉旧任务的完成与广告按钮
            foreach (TaskObj task in TaskObjList)
            {
                task.Complete.interactable = false;
                task.Ads.SetActive(false);
            }
            //重新开始一天的倒计时，倒计时已结束时协程也已结束
            bool IsEnd = battle.IsTaskRefresh;
            battle.ResetTimeTask();
            battle.timeSpend = PlayeData.GetTimeTaskCountDown();
            battle.IsTaskRefresh = false;
            if (IsEnd)
            {
                battle.StartCoroutine(battle.startTime());
            }
        }
        for (int i = 0; i < TaskObjList.Count; i++)
        {
            TaskObjList[i].ID = int.Parse(PlayeData.GetTaskIDData()[i]);
            //再次打开时Start不会再运行，重新刷新任务显示
            if (IsOpened)
            {
                TaskObjList[i].gameObject.SendMessage("Start");
            }
        }
        IsOpened = true;
    }

    void Update()
    {
        TimeTxt.text = BattleController._instance.hour.ToString("00") + ":" + BattleController._instance.minute.ToString("00");
    }

    //关闭
    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
