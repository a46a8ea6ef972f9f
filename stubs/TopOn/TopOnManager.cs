// Stand-in for the ad SDK wrapper: every call is logged; a rewarded video plays to its end at once.
using UnityEngine;

namespace Demo
{
    public class TopOnManager
    {
        private static TopOnManager instance;

        public static TopOnManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TopOnManager();
                }
                return instance;
            }
        }

        public string sdkVer = "stub-1.0";

        public void Init()
        {
            Debug.Log("ad: init");
        }

        public void showChaping()
        {
            Debug.Log("ad: interstitial");
        }

        public void showVideo(vidoeScenes.CallBackHandler cb)
        {
            Debug.Log("ad: video");
            if (cb != null)
            {
                cb();
            }
        }

        public void showBanner(int pos)
        {
            Debug.Log("ad: banner " + pos);
        }

        public void bannerVisible(bool visible)
        {
            Debug.Log("ad: banner visible " + visible);
        }
    }
}
