using GoogleMobileAds.Api;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The result of an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// An app-defined product ID for in-app purchases.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finalizes a purchase with the API after the app determines the item 
        /// has been successfully awarded to the user. Should be called after
        /// delivery of the item to the user.
        /// </summary>
        void FinishPurchase();
    }
}
