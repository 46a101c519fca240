namespace AdColony
{
    /// <summary>
    /// No explicit values, so the members are 0, 1 and 2 in declaration order; reordering them
    /// changes those numbers.
    /// </summary>
    public enum AdZoneType
    {
        AdColonyZoneTypeInterstitial,
        AdColonyZoneTypeBanner,
        AdColonyZoneTypeNative
    }

    /// <summary>
    /// Ad SDK facade. Configure takes the app id and the zone ids the app will use, and the
    /// zone-based calls below take ids from that list.
    /// </summary>
    public interface IAds
    {
        /// <summary>
        /// Configures the app options and the zone ids that you will use in the app.
        /// </summary>
        /// <param name="appId">The id of the application as provided by AdColony.</param>
        /// <param name="options">Options for the application.</param>
        /// <param name="zoneIds">A list of the ids for the zones you will use in the app.</param>
        void Configure(string appId, AppOptions options, params string[] zoneIds);
        string GetSDKVersion();
        /// <summary>
        /// The zone id should be one of those passed to Configure.
        /// </summary>
        void RequestInterstitialAd(string zoneId, AdOptions adOptions);
        /// <summary>
        /// Looks up a configured zone by the same id string.
        /// </summary>
        Zone GetZone(string zoneId);
        string GetUserID();

        /// <summary>
        /// All members of the app options object must be set each time this function is called.
        /// </summary>
        void SetAppOptions(AppOptions options);

        /// <summary>
        /// Returns the current app options.
        /// Used when you need to know which options are already set so
        /// that you can change only one option.
        /// </summary>
        AppOptions GetAppOptions();

        /// <summary>
        /// You can use this method to send custom metadata about where the app is at in the purchase flow, 
        /// and why the player is not making the purchase. This information will appear within the app's AdColony analytics profile.
        /// For instance in a game, you can send metadata about why someone is not making the purchase if you already tried to entice them by offering
        /// virtual currency in a video, or if they are not playing the app anymore.
        /// </summary>
        /// <param name="type">
        /// A string containing the IAP type. 
        /// Use one of AdColony's predefined strings or define your own. Predefined values available are: checkout, end_card_no, end_card_yes, overlay_no, overlay_yes.
        /// </param>
        /// <param name="content">A string containing the content of the custom message.</param>
        void SendCustomMessage(string type, string content);

        /// <summary>
        /// Logs an in-app purchase using Unity IAP.
        /// </summary>
        /// <param name="transactionId">The transaction Id of a successful in-app purchase given to your app from Apple and Google. This should be unique.</param>
        /// <param name="productId">The product Id that has no currency or decimal values, e.g. premiumthree.</param>
        /// <param name="purchasePriceMicro">The price of the in-app purchase in micro cents USD, in other words, a value in USD cents that has been multipled by 1,000,000.</param>
        /// <param name="currencyCode">The three-character ISO 4217 currency code of the in-app purchase, e.g. USD or EUR.</param>
        void LogInAppPurchase(string transactionId, string productId, int purchasePriceMicro, string currencyCode);
        /// <summary>
        /// ShowAd and CancelAd take the InterstitialAd object, whereas DestroyAd takes only an id
        /// string.
        /// </summary>
        void ShowAd(InterstitialAd ad);
        void CancelAd(InterstitialAd ad);
        void DestroyAd(string id);
    }
}
