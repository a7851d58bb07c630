namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines different resolution types for a custom in-app purchase request.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failed due to an error.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// Succeded. The item was delivered.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Canceled by the user and failed to be delivered.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// Invalid product.
        /// </summary>
        InvalidProduct = 3,
    }
}
