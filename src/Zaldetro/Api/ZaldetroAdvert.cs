/*
 * Static facade the game calls for ads. Each method forwards to the Android bridge singleton.
 * Delegates set here are held by ZaldetroAdvertDelegate, which also receives every ad result
 * coming from the native side. initAdvert should run first, because it starts the SDK and installs
 * the listener that routes results to that delegate.
 */
using UnityEngine;
using Zaldetro.Platform;

namespace Zaldetro.Api {
    public class ZaldetroAdvert
    {
        public static void initAdvert(){
			// The SDK is initialised before the listener is set. The first getInstance call also
			// creates the bridge and registers its Java listener.
			ZaldetroForAndroid.getInstance().initAdVert();
			// Every native ad result goes to ZaldetroAdvertDelegate first. The error text is
			// logged only when it is not empty.
			ZaldetroForAndroid.getInstance().setAdListener((int flag,int code,string errorMsg) =>{
				ZaldetroAdvertDelegate.Callback(flag, code);

                Debug.Log("unity: flag: " + flag);
				Debug.Log("unity: resultCode: " + code);
				if(errorMsg != null && errorMsg.Length > 0){
					Debug.Log("unity: errorMsg: "+errorMsg);
				}
			}	
			);
        }

        #region 视频广告
        public static void SetRewardVideoDelegate(ZaldetroAdvertDelegate.RewardVideoDelegate action)
        {
            ZaldetroAdvertDelegate.setRewardVideoDelegate(action);
        }

        public static void LoadRewardVideo()
        {
			ZaldetroForAndroid.getInstance().LoadVideoAd();
        }

        /// <summary>
        /// 展示视频广告
        /// </summary>
        /// <param name="placementKey">展示广告的方式（游戏内，复活，商店）</param>
        public static void ShowRewardVideo(string placementKey = "")
        {
			ZaldetroForAndroid.getInstance().showVideoAd(placementKey);
        }

        /// <summary>
        /// Returns false off Android, because the bridge only queries Java on that platform.
        /// </summary>
        public static bool VideoIsReady()
		{
			return ZaldetroForAndroid.getInstance().videoAdIsLoaded();
		}
        #endregion

        #region 插屏
        public static void SetInterstitialDelegate(ZaldetroAdvertDelegate.InterstitialAdDelegate action){
			ZaldetroAdvertDelegate.setInterstitialAdDelegate(action);
		}

		/// <summary>
		/// 加载插屏
		/// </summary>
		public static void LoadInterstitialAd()
        {
			ZaldetroForAndroid.getInstance().loadInterstitialAd();
        }

		/// <summary>
		/// 展示插屏
		/// </summary>
		public static void ShowInterstitialAd(bool mustShow = false){
            if(CanShowInterstitial(mustShow)){
				ZaldetroForAndroid.getInstance().showInterstitialAd("");
				return;
            }
				// An interstitial that is not shown is reported through the same Callback path as
				// native results, with FlagInterstitial and code 5, so listeners hear about it
				// either way.
				ZaldetroAdvertDelegate.Callback(ZaldetroAdvertDelegate.FlagInterstitial, 5);
        }

        public static bool InterstitialIsReady()
		{
			return ZaldetroForAndroid.getInstance().interstitialIsReady();
		}

        /// <summary>
        /// 是否可以展示插屏
        /// </summary>
		/// <param name="mustShow">是否必须展示</param>
		public static bool CanShowInterstitial(bool mustShow = false)
        {
            // mustShow true skips the native check entirely. Otherwise the bridge is asked with a
            // null key, and off Android the answer is false, so ShowInterstitialAd then reports
            // code 5.
            bool ready = false;
            if (mustShow)
            {
                ready = true;
            }
            else
            {
                ready = ZaldetroForAndroid.getInstance().canShowInterstitial(null);
            }
            return ready;
        }
        #endregion

		public static void ShowPolicyPage(){
			ZaldetroForAndroid.getInstance().showPolicyPage();
		}
    }
}
