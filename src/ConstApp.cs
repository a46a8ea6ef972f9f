using UnityEngine;

/// <summary>
/// 一些常量定义
/// </summary>
public class ConstApp: MonoBehaviour
{
    // ==== DCDev ====  

    // 游戏AppId
    public static string Td_appId = "YOUR_TD_APP_ID";

    // 渠道Id（分包编号）  
    public static string Td_channelId = "taptap";

    //==== TopOn ====

    //应用AppId  
    public static string TopOn_Android_appId = "YOUR_TOPON_APP_ID";

    //HeadBidding下的应用AppKey  
    public static string TopOn_Android_appKey = "YOUR_TOPON_APP_KEY";

    //v6.4.46激励视频Unit  
    public static string TopOn_Android_mPlacementId_rewardvideo_all = "YOUR_REWARDVIDEO_PLACEMENT_ID";

    //v6.4.46插屏Unit  
    public static string TopOn_Android_mPlacementId_interstitial_all = "YOUR_INTERSTITIAL_PLACEMENT_ID";

    //v6.4.46Banner Unit  
    public static string TopOn_Android_mPlacementId_banner_all = "YOUR_BANNER_PLACEMENT_ID";

}
