using UnityEngine;
using DCDev;
using Demo;

/// <summary>
/// 主界面
/// </summary>
/// 
public class Main : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // 初始化SDK  
        TopOnManager.Instance.Init();
    }

    // 显示插屏  
    public void showChaping()
    {
        // This shows the interstitial with no GetInternalPurchase check, unlike the win panel.
        TopOnManager.Instance.showChaping();
    }

    // 显示视频  
    public void showVideo()
    {
        // 回调代码  
        TopOnManager.Instance.showVideo(() => {

        });
    }
    // 显示Banner    
    public void showBanner()
    {
        // 参数1为banner位置：0=顶部 1=底部  
        TopOnManager.Instance.showBanner(1);

    }
}
