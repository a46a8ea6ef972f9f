/*
 * Drives one dungeon level button whose game object name is its level number. On enable it
 * compares that number with the saved copy number to pick one of three state markers and to show
 * the gold reward. Its start handler closes the menus, rebuilds the player, runs battle
 * initialization with first argument 1 for this level, and sends analytics events. The saved copy
 * number is first raised to at least 1, so on a fresh save level 1 counts as the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CopyOpen : MonoBehaviour
{
  

    public GameObject Mesh;

    public Text Gold;

    private string CopyLevel;
    private int RewardGold;

    public List<GameObject> State;
    //等级
    private int Level;
    //摇杆
    ETCJoystick moveJoystick;

    private void OnEnable()
    {
        // A saved value of 0 would make every level count as locked; raising it to 1 makes level 1
        // the current level.
        if(PlayeData.GetCopyNum() == 0)
        {
            PlayeData.SetCopyNum(1);
        }
        UpState();

    }
    private void UpState()
    {
        //禁用状态
        for (int i = 0; i < State.Count; i++)
        {
            State[i].SetActive(false);
        }
        Mesh.SetActive(false);
        // int.Parse throws if the object name is not a plain integer, so each level button must be
        // named by its number.
        Level = int.Parse(this.gameObject.name);

        UpReward(Level);
        //等级处于低等
        if (Level < PlayeData.GetCopyNum())
        {           
                State[0].SetActive(true);                       
        }      
        else if(Level == PlayeData.GetCopyNum())
        {                        
                State[1].SetActive(true);              
        }
        else if (Level > PlayeData.GetCopyNum())
        {
            State[2].SetActive(true);
            Mesh.SetActive(true);             
        }
    }

    private void UpReward(int index)
    {
        // Levels at or above the saved copy number pay the full reward and cleared levels pay
        // half. For example, level 2 shows 1000 while the copy number is 2, and 500 once it is 3.
        // A level outside 1–5 leaves RewardGold at its previous value, which starts at 0.
        switch (index)
        {
            case 1:
                if(index == PlayeData.GetCopyNum() || index > PlayeData.GetCopyNum())
                {
                    RewardGold = 600;
                }
                else
                {
                    RewardGold = 300;
                }
                break;
            case 2:
                if (index == PlayeData.GetCopyNum() || index > PlayeData.GetCopyNum())
                {
                    RewardGold = 1000;
                }
                else
                {
                    RewardGold = 500;
                }
                break;
            case 3:
                if (index == PlayeData.GetCopyNum() || index > PlayeData.GetCopyNum())
                {
                    RewardGold = 1200;
                }
                else
                {
                    RewardGold = 600;
                }
                break;
            case 4:
                if (index == PlayeData.GetCopyNum() || index > PlayeData.GetCopyNum())
                {
                    RewardGold = 2000;
                }
                else
                {
                    RewardGold = 1000;
                }
                break;
            case 5:
                if (index == PlayeData.GetCopyNum() || index > PlayeData.GetCopyNum())
                {
                    RewardGold = 2500;
                }
                else
                {
                    RewardGold = 1250;
                }
                break;
        }
        Gold.text = RewardGold.ToString();
    }
    void Start()
    {
        // The joystick is looked up here and enabled in OnOpneGame, so that handler depends on
        // Start having run first.
        moveJoystick = ETCInput.GetControlJoystick("moveJoystick");
        CopyLevel = this.gameObject.name;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnOpneGame()
    {
        //新手引导
        PlayeData.SetNoviceGuide(3);
        UIManger._instance.NoviceGuidePanel.SetActive(false);
        BattleController._instance.IsPlay = true;
        UIManger._instance.MainPanel.SetActive(false);
        UIManger._instance.CopyPanel.SetActive(false);
        UIManger._instance.PlayTipsPanel.SetActive(false);
        AudioManager._instance.PlayButtonAudioClick();
        ExistenceLevel.ExistenceIndex = 0;
        //销毁生成物件
        Object.DestroyImmediate(BattleController._instance.m_Player);
        BattleController._instance.LoadPlayer();
        //开始游戏
        BattleController._instance.Initialization(1, Level);
        BattleController._instance.IsPlay = true;
        //禁用第一次进游戏
        CameraShareScript.State = 2;
        moveJoystick.enabled = true;


        // Records the character, attack and health upgrade levels as text, sent as an analytics
        // event named after this level.
        Dictionary<string, System.Object> AttributeObj = new Dictionary<string, object>();
        AttributeObj.Add("人物", "等级" + PlayeData.GetCharacterLevel());
        AttributeObj.Add("攻击力", "等级" + PlayeData.GetAttackLevel());
        AttributeObj.Add("生命值", "等级" + PlayeData.GetHpLevel());
        TdScenes.event_dic("玩家副本" + Level + "状态", AttributeObj);

        // The fail panel sends the same level event with first argument 2.
        TdScenes.event_lv(0, "副本" + Level, "");

    }
}
