using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Keeps one interstitial ad loaded and shows it after a map change.
/// </summary>
public class Admob_DK : MonoBehaviour
{
    InterstitialAd interstitial;

    void Start()
    {
        TaiInterstitial();
    }

    public void ShowInterstitial()
    {
        interstitial.Show();
        // A shown ad is used up, so the next one is loaded at once.
        TaiInterstitial();
    }

    void TaiInterstitial()
    {
        interstitial = new InterstitialAd();
        interstitial.LoadAd(new AdRequest());
    }
}
