using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required by the underlying platform implementation. Calling client:
    // GoogleMobileAds.Api.AdLoader
    public interface IAdLoaderClient
    {
        /// <summary>
        /// LoadAd returns nothing, so its outcome arrives through one of these events.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<
            GoogleMobileAds.Api.CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
