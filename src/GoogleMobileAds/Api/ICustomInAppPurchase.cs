using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An app-implemented class that is used for custom in-app purchase resolutions.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// The app-defined product ID for an in-app purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution for a custom in-app purchase.
        /// </summary>
        /// <param name="resolution">The resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
