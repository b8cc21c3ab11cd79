/*
 * Gathers compile-time string constants for app identity, ad placements, analytics, attribution
 * and other SDK keys.
 */
using UnityEngine;

namespace Zaldetro.Api {
	public class ZaldetroKey{
		/// <summary>
		/// Because these are const, their values are copied into any assembly that compiles against
		/// them, so changing one requires rebuilding those callers.
		/// </summary>
		public const string mGameId_AppId = "YOUR_APP_ID";
		public const string mGameId_AppKey = "YOUR_APP_KEY";
		//插屏
		public const string mPlacementId_interstitial_all = "YOUR_INTERSTITIAL_PLACEMENT_ID";
		public const string mPlacementId_rewardvideo_all = "YOUR_REWARDVIDEO_PLACEMENT_ID";
		public const string mAdmobAppId = "YOUR_ADMOB_APP_ID";

		public const string mGameId_analytic_key = "YOUR_ANALYTIC_KEY";
		public const string mGameId_analytic_channel = "App Store";
		public const string mYLAppKey = "YOUR_YL_APP_KEY";
		public const string mActionSetId = "xxx";
		public const string mSecretKey = "xxx";
		public const string ADJUST_AppToken = "xxx";
		public const string ADJUST_PhoneToken = "xxx";
		public const string ADJUST_PadToken = "xxx";
	}
}
