/*
 * Turns an offline time into a capped gold reward. Update pays it once when the flag is set, while
 * the video button hides the panel and its callback adds the larger bonus amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OfflineRevenue : MonoBehaviour
{
	public bool IsOfflineRevenue=false;
	public int OfflineTime=0;
	public Text RevenueGoldText;
	public Text AdsRevenueGoldText;
	int GoldNum=0;
	int AdsGoldNum=0;
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		if (IsOfflineRevenue)
		{
			// Cleared first so the reward is paid only once per set.
			IsOfflineRevenue = false;
			GoldNum = OfflineTime*10;
			// Example: OfflineTime 600 gives 6000, capped to 5500.
			if (GoldNum >=5500)
			{
				GoldNum = 5500;
			}
			RevenueGoldText.text = "+"+ GoldNum.ToString();

			// 5500 times 2.5 gives 13750, credited by the callback in addition to the base gold.
			AdsGoldNum= Convert.ToInt32(GoldNum * 2.5f);
			AdsRevenueGoldText.text = AdsGoldNum.ToString();

			PlayeData.AddGold(GoldNum);
		}
	}
	//关闭
	public void OnClose()
	{
		gameObject.SetActive(false);
	}
	//领取双倍
	public void OnAdsRevenue()
	{
		gameObject.SetActive(false);
		TopOnManager.Instance.showVideo(OnVideoCallBack);
	}
	void OnVideoCallBack()
	{
		PlayeData.AddGold(AdsGoldNum);
	}
}
