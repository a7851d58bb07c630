using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An app-implemented class that is used for processing in-app purchases customly.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase.
        /// </summary>
        /// <param name="purchase">The purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
