/*
 * Counts whole days since first launch. The first run stores today at hour 0, minute 0 in
 * PlayerPrefs, and Day is the floor of the days elapsed since that stamp. Day is computed in
 * Awake, or on first read if that comes earlier, and stays fixed for the session. For example, a
 * stamp of 00:00:20 and a time two days and five hours later give Day 2.
 */
using UnityEngine;
using System;

public class Retention : MonoBehaviour
{
    public int Day
    {
        get
        {
            if (day < 0)
            {
                StampDayZero();
                UpdateDay();
            }
            return day;
        }
    }

    [SerializeField]
    private int day = -1;

    void Awake()
    {
        StampDayZero();
        UpdateDay();
    }

    private void StampDayZero()
    {
        if (!PlayerPrefs.HasKey("retentionStamp"))
        {
            var stamp = GetToday(0).ToBinary();
            PlayerPrefs.SetString("retentionStamp", stamp.ToString());
        }
    }

    private void UpdateDay()
    {
        DateTime stampedDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("retentionStamp")));
        DateTime today = DateTime.Now.ToLocalTime();
        TimeSpan elapsed = today.Subtract(stampedDate);
        day = elapsed.Days;
    }

    public DateTime GetToday(int hour)
    {
        var localDate = DateTime.Now.ToLocalTime();
        // Seconds are kept, so hour 0 at 14:37:20 yields 00:00:20.
        var localTime = (DateTime.Now.ToLocalTime()).AddHours(hour - localDate.Hour);
        localTime = localTime.AddMinutes(0 - localDate.Minute);

        return localTime;
    }
}
