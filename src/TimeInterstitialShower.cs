/*
 * Measures real time since the last reset, which timeScale does not affect, against interval
 * seconds set through SetInterval. For example, interval 30, a reset at 10 and a check at 45 give
 * 35, which passes and calls GetIAPStatus. The check itself does not reset the timer.
 */
using UnityEngine;

public class TimeInterstitialShower : MonoBehaviour {

    public static TimeInterstitialShower instance;
    public float interval = 0;
    float lastShown = 0;

    void Awake()
    {
        if (null == instance)
            instance = this;
    }
    // Use this for initialization
    void Start () {
        ResetTime();
    }

    public void SetInterval(float remoteInterval)
    {
        this.interval = remoteInterval;
    }

    public void CheckTimeAndShowInterstitial()
    {
        if (interval < Time.realtimeSinceStartup - this.lastShown)
        {
            IAPManager.instance.GetIAPStatus();
        }
    }

    public void ResetTime()
    {
        lastShown = Time.realtimeSinceStartup;
    }
}
