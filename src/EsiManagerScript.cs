/*
 * Wires buttons to the Zaldetro SDK. Start initialises the SDK and marks guide step 1_initsdk, and
 * the reward load and show handlers mark steps 2_loadreward and 3_showreward. Ads are loaded only
 * on demand, and delegates are attached only in the load handlers. The remaining handlers log a
 * message and send fixed analytics values.
 */
using UnityEngine;
using Zaldetro.Api;
using Zaldetro.Analytics;

/// <summary>
/// Button-driven calls into the Zaldetro SDK. Each one logs, marks a user-guide step or sends a
/// fixed analytics value.
/// </summary>
public class EsiManagerScript : MonoBehaviour
{
    void Start()
    {
        ZaldetroSDK.setLogDebug(true);
        ZaldetroSDK.initSDK();
        ZaldetroAnalytics.SetUserGuideByStep("1_initsdk");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnLoadRewardAd()
    {
        ZaldetroAdvert.LoadRewardVideo();
        // The delegate is attached after the load call and attached again on every button press.
        ZaldetroAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
        ZaldetroAnalytics.SetUserGuideByStep("2_loadreward");
    }

    /// <summary>
    /// Logs load, show and close events only. The rewarded flag is ignored, so this class grants no
    /// reward.
    /// </summary>
    void RewardVideoDelegate(ZaldetroConstants.AdEvent adEvent, bool rewarded)
    {
        switch (adEvent)
        {
            case ZaldetroConstants.AdEvent.AdEventLoaded:
                {
                    Debug.Log("unity: ad loaded");
                    break;
                }
            case ZaldetroConstants.AdEvent.AdEventShowSuccess:
                {
                    Debug.Log("unity: ad shown");
                    break;
                }
            case ZaldetroConstants.AdEvent.AdEventClose:
                {
                    Debug.Log("unity: ad close");
                    break;
                }
        }
    }

    public void OnShowRewardAd()
    {
        // The guide step is marked right after the show request, without waiting for the close
        // event.
        ZaldetroAdvert.ShowRewardVideo(ZaldetroConstants.UserPoints);
        ZaldetroAnalytics.SetUserGuideByStep("3_showreward");
    }

    public void OnLoadInterstitial()
    {
        Debug.Log("unity: load interstitial");
        ZaldetroAdvert.LoadInterstitialAd();
        ZaldetroAdvert.SetInterstitialDelegate(InterstitialDelegate);
    }

    /// <summary>
    /// Unlike the rewarded delegate, this one has a load-failure case; other events are ignored.
    /// </summary>
    void InterstitialDelegate(ZaldetroConstants.AdEvent adEvent)
    {
        switch (adEvent)
        {
            case ZaldetroConstants.AdEvent.AdEventLoaded:
                {
                    Debug.Log("unity: interstitial ad loaded");
                    break;
                }
            case ZaldetroConstants.AdEvent.AdEventShowSuccess:
                {
                    Debug.Log("unity: interstitial ad shown");
                    break;
                }
            case ZaldetroConstants.AdEvent.AdEventClose:
                {
                    Debug.Log("unity: interstitial ad close");
                    break;
                }
            case ZaldetroConstants.AdEvent.AdEventLoadFail:
                {
                    Debug.Log("unity: interstitial ad load failed");
                    break;
                }
        }
    }

    public void OnShowInterstitial()
    {
        // Passes false on every press. Show events arrive through InterstitialDelegate once
        // OnLoadInterstitial has attached it.
        ZaldetroAdvert.ShowInterstitialAd(false);
    }

    public void OnUserLevelUp()
    {
        Debug.Log("unity: OnUserLevelUp");
        // Level 12 and the level id "1" used below are constants and are not read from game state.
        ZaldetroAnalytics.SetUserLevel(12);
    }

    public void OnLevelStart()
    {
        Debug.Log("unity: OnLevelStart");
        ZaldetroAnalytics.StartLevel("1");
    }

    public void OnLevelFinished()
    {
        Debug.Log("unity: OnLevelFinished");
        ZaldetroAnalytics.FinishLevel("1");
    }

    public void OnLevelFailed()
    {
        Debug.Log("unity: OnLevelFailed");
        ZaldetroAnalytics.FailLevel("1");
    }

    public void OnEvent()
    {
        Debug.Log("unity: OnUserLevelUp");
        ZaldetroAnalytics.Event("test_event");
    }

    public void OnShowPolicy()
    {
        Debug.Log("unity: OnShowPolicy");
        ZaldetroAdvert.ShowPolicyPage();
    }

}
