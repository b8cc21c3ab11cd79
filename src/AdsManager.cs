/*
 * Starts the Zaldetro SDK on Start, preloads a rewarded video and an interstitial, and registers a
 * callback for each. The first instance to wake becomes the static instance that other code
 * reaches. Whoever shows a rewarded video sets RewardIndex first. When the video closes,
 * RewardVideoDelegate reads RewardIndex and calls the matching GameManager success method if the
 * rewarded flag is true, or the matching failure method otherwise. Interstitial events are only
 * logged.
 */
using Zaldetro.Api;
using Zaldetro.Analytics;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that starts the Zaldetro SDK, preloads both ad types and routes rewarded-video results
/// to GameManager by RewardIndex.
/// </summary>
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Each value pairs one GameManager success method with one failure method in
    /// RewardVideoDelegate. A new value needs a case in both switches, or closing its video calls
    /// nothing.
    /// </summary>
    public enum Reward
    {
        Buff,   // 버프 리워드
        BoxMoney,   // 사이코스터디 보상 박스
        MoneyMoney, // 스테이지 결과 돈 ad 리워드
        LoseMoney,  // 게임오버 돈 ad 리워드
        Revive      // 부활지원 ad 리워드
    }
    public static AdsManager instance;
    /// <summary>
    /// This is read only when a rewarded video closes, so it must keep its value while the video is
    /// showing. A write before the close sends the reward to a different GameManager method.
    /// </summary>
    public Reward RewardIndex;

    void Awake()
    {
        // Later copies leave the existing instance in place, so the first AdsManager to wake
        // receives all static calls.
        if (null == instance)
            instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ZaldetroSDK.setLogDebug(true);
        ZaldetroSDK.initSDK();
        ZaldetroAdvert.LoadRewardVideo();
        ZaldetroAdvert.SetRewardVideoDelegate(RewardVideoDelegate);
        ZaldetroAdvert.LoadInterstitialAd();
        ZaldetroAdvert.SetInterstitialDelegate(InterstitialAdDelegate);
    }

    void RewardVideoDelegate(ZaldetroConstants.AdEvent adEvent, bool rewarded)
    {
        Debug.Log("zaldetrosdk------RewardVideoDelegate--adEvent:-----" + adEvent);
        // Only show, click and close events have cases here; load and show-failure events are
        // ignored apart from the log above.
        switch (adEvent)
        {
            case ZaldetroConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("show video ads!");
                break;
            case ZaldetroConstants.AdEvent.AdEventClick:
                Debug.Log("click video ads");
                break;
            case ZaldetroConstants.AdEvent.AdEventClose:
                // The rewarded flag chooses between the success and failure paths. For example,
                // RewardIndex Revive with rewarded false calls ReviveFail.
                if (rewarded)
                {
                    switch (RewardIndex)
                    {
                        case Reward.Buff:
                            GameManager.instance.ADBuffGet(); break;
                        case Reward.BoxMoney:
                            GameManager.instance.ADBoxGet(); break;
                        case Reward.MoneyMoney:
                            GameManager.instance.StageMoneyADGet(); break;
                        case Reward.LoseMoney:
                            GameManager.instance.GetLoseADReward(); break;
                        case Reward.Revive:
                            GameManager.instance.ReviveGetReward(); break;
                    }
                    Debug.Log("video ads playing success, please issue rewards!");
                }
                else
                {
                    switch (RewardIndex)
                    {
                        case Reward.Buff:
                            GameManager.instance.ADBuffCancel(); break;
                        case Reward.BoxMoney:
                            GameManager.instance.ADBoxFail(); break;
                        case Reward.MoneyMoney:
                            GameManager.instance.StageMoneyADFail(); break;
                        case Reward.LoseMoney:
                            GameManager.instance.ClickLoseADFail(); break;
                        case Reward.Revive:
                            GameManager.instance.ReviveFail(); break;
                    }
                }
                Debug.Log("close ads when video ads is playing, don't issue rewards!");
                break;
        }
    }

    void InterstitialAdDelegate(ZaldetroConstants.AdEvent adEvent)
    {
        Debug.Log("Zaldetro------InterstitialAdDelegate--adEvent:-----" + adEvent);
        switch (adEvent)
        {
            case ZaldetroConstants.AdEvent.AdEventShowSuccess:
                Debug.Log("Interstitial ad show success!");
                break;
            case ZaldetroConstants.AdEvent.AdEventShowFail:
                Debug.Log("Interstitial ad show failed");
                break;
            case ZaldetroConstants.AdEvent.AdEventClick:
                Debug.Log("Click Interstital Ads.");
                break;
            case ZaldetroConstants.AdEvent.AdEventClose:
                Debug.Log("Close Interstital Ads.");
                break;
        }
    }
}
