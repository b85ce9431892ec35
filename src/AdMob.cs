using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial ads for the free version. Controls requests one as a game starts and shows it on a
/// quit to the main menu when one is due.
/// </summary>
public class AdMob : MonoBehaviour
{
    public string interstitialAdUnitId;
    private InterstitialAd interstitial;

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
            interstitial.Show();
    }
}
