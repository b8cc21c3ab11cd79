namespace Zaldetro.Api {
    /// <summary>
    /// Ids handed to the native SDK, read from ZaldetroKey.
    /// </summary>
    public class ZaldetroConfig
    {
        public static string getAPPID() { return ZaldetroKey.mGameId_AppId; }
        public static string getAPPKEY() { return ZaldetroKey.mGameId_AppKey; }
        public static string getIdForVideo() { return ZaldetroKey.mPlacementId_rewardvideo_all; }
        public static string getIdForInterstitial() { return ZaldetroKey.mPlacementId_interstitial_all; }
    }
}
