namespace Zaldetro.Api {
    /// <summary>
    /// Turns native ad results (flag, code) into AdEvents for the registered game delegates.
    /// </summary>
    public class ZaldetroAdvertDelegate
    {
        public delegate void RewardVideoDelegate(ZaldetroConstants.AdEvent adEvent, bool rewarded);
        public delegate void InterstitialAdDelegate(ZaldetroConstants.AdEvent adEvent);

        public const int FlagVideo = 1001;
        public const int FlagInterstitial = 1002;

        static RewardVideoDelegate rewardVideoDelegate;
        static InterstitialAdDelegate interstitialAdDelegate;
        // Set by the video's reward result, passed with its next Close.
        static bool rewarded;

        public static void setRewardVideoDelegate(RewardVideoDelegate action)
        {
            rewardVideoDelegate = action;
        }

        public static void setInterstitialAdDelegate(InterstitialAdDelegate action)
        {
            interstitialAdDelegate = action;
        }

        /// <summary>
        /// flag: 1001 rewarded video, 1002 interstitial. code: 1 loaded, 2 load failed, 3 shown,
        /// 4 clicked, 5 show failed (also sent when an interstitial is not allowed), 6 closed,
        /// 7 reward earned (video only: remembered, reported as rewarded=true with the Close).
        /// Other codes are ignored.
        /// </summary>
        public static void Callback(int flag, int code)
        {
            if (flag == FlagVideo && code == 7)
            {
                rewarded = true;
                return;
            }
            if (code < 1 || code > 6)
                return;
            ZaldetroConstants.AdEvent adEvent = (ZaldetroConstants.AdEvent)(code - 1);
            if (flag == FlagVideo)
            {
                // A new show starts without a reward; a close or a failed show ends this one.
                if (adEvent == ZaldetroConstants.AdEvent.AdEventShowSuccess)
                {
                    rewarded = false;
                }
                bool reward = rewarded;
                if (adEvent == ZaldetroConstants.AdEvent.AdEventClose || adEvent == ZaldetroConstants.AdEvent.AdEventShowFail)
                {
                    rewarded = false;
                }
                if (rewardVideoDelegate != null)
                {
                    rewardVideoDelegate(adEvent, reward);
                }
            }
            else if (flag == FlagInterstitial && interstitialAdDelegate != null)
            {
                interstitialAdDelegate(adEvent);
            }
        }
    }
}
