/*
 * Singleton passing calls to AdNetwork: a full-screen ad, and a banner shown or hidden.
 */
using UnityEngine;

public class App : MonoBehaviour
{
    public static App ins;

    public bool isShowBannerOnInvenOpen;

    private void Awake()
    {
        ins = this;
    }

    public void ShowFullScreenAd()
    {
        AdNetwork.ShowFullScreenAd();
    }

    public void ToggleBanner(bool _isOn)
    {
        if (_isOn) { AdNetwork.ShowBanner(); }
        else { AdNetwork.HideBanner(); }
    }
}
