using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // This interface is required by the underlying platform implementation.
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        /// <summary>
        /// Asset lookups take a key; GetAvailableAssetNames lists the names that can be passed.
        /// </summary>
        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
