/*
 * Runs a three-card gold draw. On enable the cards are reset and locked, and after a 3.4 second
 * shuffle delay they become clickable. OnFlop reveals the chosen card for free and offers an ad on
 * each of the other two. Each watched ad reveals one more card through OnVideoCallBack. Both draw
 * from the shared SetGoldNum list and remove the amounts they pay, so later reveals get what is
 * left; every reveal adds its gold to the saved total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CopyReward : MonoBehaviour
{
    public Button Card_1;
    public Button Card_2;
    public Button Card_3;

    public Text CardGoldNumber_1;
    public Text CardGoldNumber_2;
    public Text CardGoldNumber_3;

    public GameObject Flop_1;
    public GameObject Flop_2;
    public GameObject Flop_3;

    public Text FlopGoldNumber_1;
    public Text FlopGoldNumber_2;
    public Text FlopGoldNumber_3;

    public GameObject Ads_1;
    public GameObject Ads_2;
    public GameObject Ads_3;

    public GameObject BtnClose;

    private float CountDownTime = 3.4f;
    private bool IsShuffleTheCards; //是否在洗牌
    private int FlopNum; //翻看的卡牌次数

    /// <summary>
    /// Reset to 1000, 3000, 5000 on each enable; the entries shrink as amounts are paid out.
    /// </summary>
    public  List<int> SetGoldNum;//存储设置金额

    private int GetGoldNum;     //获取到的金额

    private int AdsId;//广告奖励

    private void OnEnable()
    {
        SetGoldNum = new List<int> { 1000, 3000, 5000 };
        FlopNum = 0;
        BtnClose.SetActive(false);
        Card_1.transform.parent.gameObject.SetActive(true);
        Card_2.transform.parent.gameObject.SetActive(true);
        Card_3.transform.parent.gameObject.SetActive(true);
        Flop_1.SetActive(false);
        Flop_2.SetActive(false);
        Flop_3.SetActive(false);
        Ads_1.SetActive(false);
        Ads_2.SetActive(false);
        Ads_3.SetActive(false);
        Card_1.interactable = false;
        Card_2.interactable = false;
        Card_3.interactable = false;
        IsShuffleTheCards = true;
    }
    private void OnDisable()
    {
        
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // CountDownTime is reset only when it reaches zero, so a panel closed mid-shuffle resumes
        // with the leftover time on its next opening.
        if (IsShuffleTheCards)
        {
            CountDownTime -= Time.deltaTime;
            if (CountDownTime <= 0)
            {
                Card_1.interactable = true;
                Card_2.interactable = true;
                Card_3.interactable = true;
                CountDownTime = 3.4f;
                IsShuffleTheCards = false;
            }
        }                
    }
    public void OnFlop(int ID)
    {
        FlopNum = 1;
        // Range with int arguments excludes the upper bound, so the roll is 1–100. A roll of 1–80
        // pays the first entry (1000), 81–95 the second (3000) and 96–100 the third (5000).
        int temp = UnityEngine.Random.Range(1, 101);
        if(temp <= 80)
        {
            GetGoldNum = SetGoldNum[0];
            SetGoldNum.RemoveAt(0);
        }
        else if(temp > 80 && temp <= 95)
        {
            GetGoldNum = SetGoldNum[1];
            SetGoldNum.RemoveAt(1);
        }
        else
        {
            GetGoldNum = SetGoldNum[2];
            SetGoldNum.RemoveAt(2);
        }        
        Debug.Log(GetGoldNum);
        PlayeData.AddGold(GetGoldNum);
        // An ID other than 1–3 still pays gold and shows the close button, but reveals no card.
        if (ID == 1)
        {
            Card_1.transform.parent.gameObject.SetActive(false);
            Flop_1.SetActive(true);
            Card_2.interactable = false;
            Card_3.interactable = false;
            Ads_2.SetActive(true);
            Ads_3.SetActive(true);
            FlopGoldNumber_1.text = GetGoldNum.ToString();
        }
        else if (ID == 2)
        {
            Card_2.transform.parent.gameObject.SetActive(false);
            Flop_2.SetActive(true);
            Card_1.interactable = false;
            Card_3.interactable = false;
            Ads_1.SetActive(true);
            Ads_3.SetActive(true);
            FlopGoldNumber_2.text = GetGoldNum.ToString();
        }
        else if (ID == 3)
        {
            Card_3.transform.parent.gameObject.SetActive(false);
            Flop_3.SetActive(true);
            Card_1.interactable = false;
            Card_2.interactable = false;
            Ads_1.SetActive(true);
            Ads_2.SetActive(true);
            FlopGoldNumber_3.text = GetGoldNum.ToString();
        }
        BtnClose.SetActive(true);
    }
    public void OnAdsReward(int Id)
    {

        if (Id == 1)
        {
            Ads_1.SetActive(false);
        }
        else if (Id == 2)
        {
            Ads_2.SetActive(false);
        }
        else
        {
            Ads_3.SetActive(false);
        }
        // The id is stored because the video callback takes no argument and must know which card
        // to reveal.
        AdsId = Id;
        TopOnManager.Instance.showVideo(OnVideoCallBack);
    }

    private void OnVideoCallBack()
    {       
        FlopNum++;
        int temp = UnityEngine.Random.Range(1, 101);
        // The first ad draws from the two remaining amounts, with an 80 percent chance of the
        // lower one; the second ad pays the one left. For example, a free draw of 1000 leaves
        // {3000, 5000}. A roll of 90 here then pays 5000, and the last ad pays 3000.
        if (FlopNum == 2)
        {
            if (temp <= 80)
            {
                GetGoldNum = SetGoldNum[0];
                SetGoldNum.RemoveAt(0);
            }           
            else
            {
                GetGoldNum = SetGoldNum[1];
                SetGoldNum.RemoveAt(1);
            }                       
        }
        else
        {
            GetGoldNum = SetGoldNum[0];
        }
        Debug.Log(GetGoldNum);
        PlayeData.AddGold(GetGoldNum);
        if (AdsId == 1)
        {
            Card_1.transform.parent.gameObject.SetActive(false);
            Flop_1.SetActive(true);
            FlopGoldNumber_1.text = GetGoldNum.ToString();
        }
        else if (AdsId == 2)
        {
            Card_2.transform.parent.gameObject.SetActive(false);
            Flop_2.SetActive(true);
            FlopGoldNumber_2.text = GetGoldNum.ToString();
        }
        else if (AdsId == 3)
        {
            Card_3.transform.parent.gameObject.SetActive(false);
            Flop_3.SetActive(true);
            FlopGoldNumber_3.text = GetGoldNum.ToString();
        }
    }
}
