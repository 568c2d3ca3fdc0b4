// Stand-in for the ad network SDK (not available here): records which ads were shown.
using UnityEngine;

public static class AdNetwork
{
    public static int fullScreenAdsShown;
    public static bool isBannerShown;

    public static void ShowFullScreenAd()
    {
        fullScreenAdsShown++;
        Debug.Log("AdNetwork: full-screen ad shown (" + fullScreenAdsShown + ")");
    }

    public static void ShowBanner()
    {
        isBannerShown = true;
        Debug.Log("AdNetwork: banner shown");
    }

    public static void HideBanner()
    {
        isBannerShown = false;
        Debug.Log("AdNetwork: banner hidden");
    }
}
