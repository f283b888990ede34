using System.Diagnostics.CodeAnalysis;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender of the user.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum Gender
    {
        /// <summary>
        /// Gender unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Gender male.
        /// </summary>
        Male = 1,
        /// <summary>
        /// Gender female.
        /// </summary>
        Female = 2,
    }

    /// <summary>
    /// Used in call to <c>AdLoader</c> to specify ad formats for which UnifiedNativeAds should be
    /// requested.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Ad format for which binary data is downloaded only when developer explicitly chooses to,
        /// updates from the server only for the assets chosen by the developer are transmitted
        /// over the wire.
        /// </summary>
        CustomTemplate,
    }
}
