/*
 * Declares a static instance slot, a Retention reference, and handlers for stage try, clear and
 * fail, launch, interstitial and rewarded ad counts, and upgrade clicks. Each handler takes a
 * stage number plus counts or labels for its case.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour
{
    public static FacebookManager instance;
    public Retention Retention;

    void Awake()
    {
    }

    private void InitCallback()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
    }

    public void OnApplicationPause(bool isPaused)
    {
    }

    public void TryStage(int stageNum)
    {
    }


    public void ClearStage(int stageNum)
    {
    }

    public void FailStage(int stageNum, int smallStage, int userLevel)
    {
    }

    public void Launch()
    {
    }


    public void Ads_IS(int stageNum, int IS_totalCount)
    {
    }

    public void Ads_RV(int stageNum, int RV_totalCount, string _case)
    {
    }

    public void UpgradeClick(int stageNum, int level, string _case)
    {
    }
}
