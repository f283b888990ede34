// Stand-in for the Google Mobile Ads plugin: there is no ad server here, so an ad loads at once
// and showing it writes a line on the console.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class InterstitialAd
    {
        bool loaded;

        public void LoadAd(AdRequest request) => loaded = true;

        // An ad is shown once.
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Interstitial ad shown");
        }
    }
}
