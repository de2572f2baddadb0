namespace GoogleMobileAds.Api
{
    /// <summary>
    /// IInAppPurchaseHandling interface defines the method used to handle an
    /// in-app purchase request from an ad.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Process the in-app purchase result.
        /// </summary>
        /// <remarks>
        /// This method should inform the developer whether the purchase was
        /// successful or not.
        /// </remarks>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Check if the purchase is valid.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key used for In-App purchases.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
