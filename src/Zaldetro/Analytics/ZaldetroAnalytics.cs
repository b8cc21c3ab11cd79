/*
 * Every public method turns its call name and argument into one text line and hands it to Log,
 * which only writes it to the Unity console with a fixed prefix; nothing is sent, stored or
 * returned.
 */
using UnityEngine;

namespace Zaldetro.Analytics {
    /// <summary>
    /// Analytics calls: fire-and-forget, each one is logged.
    /// </summary>
    public class ZaldetroAnalytics
    {
        public static void StartLevel(string level) { Log("StartLevel " + level); }
        public static void FinishLevel(string level) { Log("FinishLevel " + level); }
        public static void FailLevel(string level) { Log("FailLevel " + level); }
        public static void SetUserGuideByStep(string step) { Log("SetUserGuideByStep " + step); }
        public static void SetUserLevel(int level) { Log("SetUserLevel " + level); }
        public static void Event(string eventName) { Log("Event " + eventName); }

        /// <summary>
        /// All calls end here, so changing the output in this one method changes it for every
        /// event.
        /// </summary>
        static void Log(string message)
        {
            Debug.Log("zaldetro analytics: " + message);
        }
    }
}
