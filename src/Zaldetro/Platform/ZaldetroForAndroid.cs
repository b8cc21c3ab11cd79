/*
 * Wraps the Java singleton returned by the bridge class's getInstance and exposes SDK setup,
 * rewarded video, interstitial and policy-page calls to C#. Results come back through a Java-side
 * listener: getInstance registers a proxy whose onCallbackAdToUnity forwards flag, code and error
 * text to the action installed by setAdListener. Most calls check the runtime platform, so outside
 * Android, loads and shows do nothing and readiness queries return false.
 */
using System;
using UnityEngine;
using Zaldetro.Api;

namespace Zaldetro.Platform
{
	public class ZaldetroForAndroid
	{
		private static ZaldetroForAndroid Instance;

		private ListenerAdapter listenerAdapter;
        private AndroidJavaObject javaObject;

		/// <summary>
		/// Builds the single instance lazily. The Java listener is registered only on that first
		/// call, so later calls reuse the same proxy.
		/// </summary>
		public static ZaldetroForAndroid getInstance()
		{
			if(Instance == null)
			{
				Instance = new ZaldetroForAndroid();
				Instance.listenerAdapter = new ListenerAdapter();
				Instance.javaObject.Call("setAndroidListener",Instance.listenerAdapter);
			}
			return Instance;
		}		

		private ZaldetroForAndroid(){
			AndroidJavaClass jc = new AndroidJavaClass("com.zaldetro.common.BrabevoGamingSDKBridge");
			// Holds the Java object returned by the bridge's static getInstance; every later Call
			// goes to it.
			this.javaObject = jc.CallStatic<AndroidJavaObject>("getInstance");
		}

		/* 
		广告-begin
		*/
		public void initAdVert(){
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
                // The current activity is fetched before the platform check and passed to initSDK
                // together with the app id and key from ZaldetroConfig.
                AndroidJavaObject androidActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

				if(Application.platform == RuntimePlatform.Android){
					Debug.Log("unity: initSDK "+androidActivity);
					this.javaObject.Call("initSDK",new object[] {androidActivity,ZaldetroConfig.getAPPID(),ZaldetroConfig.getAPPKEY()});
				}else{
					Debug.Log("yoloosdk: is not android platform");
				}
			}
		}

        #region 视频广告
		public void LoadVideoAd()
		{
			if(Application.platform == RuntimePlatform.Android){
				Debug.Log("unity: loadVideoAd");
				this.javaObject.Call("loadVideoAd",ZaldetroConfig.getIdForVideo());
			}
		}

		public void showVideoAd(string placementKey)
		{
			if(Application.platform == RuntimePlatform.Android){
				this.javaObject.Call("showVideo",placementKey);
			}
		}

		public bool videoAdIsLoaded()
        {
			return (Application.platform == RuntimePlatform.Android) ? this.javaObject.Call<bool>("videoIsReady") : false;
        }
        #endregion

        #region 插屏广告
		public void loadInterstitialAd(){
			if(Application.platform == RuntimePlatform.Android){
				this.javaObject.Call("loadInterstitialAd",ZaldetroConfig.getIdForInterstitial());
			}
		}

		public void showInterstitialAd(string placementKey){
			if(Application.platform == RuntimePlatform.Android){
				this.javaObject.Call("showInterstitialAd",placementKey);
			}
		}

		public bool interstitialIsReady(){
			return (Application.platform == RuntimePlatform.Android) ? this.javaObject.Call<bool>("interstitialIsReady") : false;
		}

		public bool canShowInterstitial(string key){
			return (Application.platform == RuntimePlatform.Android) ? this.javaObject.Call<bool>("canShowInterstitial",key) : false;
		}
        #endregion

		public void showPolicyPage(){
			if(Application.platform == RuntimePlatform.Android){
				this.javaObject.Call("showPolicyPage");
			}
		}
		/* 
		广告-end
		*/

		public void setAdListener(Action<int,int,string> action){
			// Replaces any earlier action. The proxy reads this field on each callback, so it must
			// be set before the Java side reports a result.
			this.listenerAdapter.receiveAdAction = action;
		}

		private class ListenerAdapter : AndroidJavaProxy
		{
			public Action<int,int,string> receiveAdAction;
			public ListenerAdapter () : base("com.zaldetro.common.AndroidListener") { }

			/// <summary>
			/// This method is private but is reached from Java, because AndroidJavaProxy dispatches
			/// interface calls to a C# method by name.
			/// </summary>
			private void onCallbackAdToUnity(int flag,int code,string errorMsg){
				receiveAdAction(flag,code,errorMsg);	
			}
		}
	}
} 
