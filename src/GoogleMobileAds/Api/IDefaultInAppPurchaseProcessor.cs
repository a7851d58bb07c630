using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An app-implemented class that handles in-app purchases using the defaults provided by
    /// GoogleMobileAds.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes a completed in-app purchase.
        /// </summary>
        /// <param name="result">
        /// The result of an in-app purchase.
        /// </param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Returns whether a given purchase is valid.
        /// </summary>
        /// <param name="sku">The SKU.</param>
        bool IsValidPurchase(string sku);
        /// <summary>
        /// Gets the public key for licensing an app on Android platforms.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
