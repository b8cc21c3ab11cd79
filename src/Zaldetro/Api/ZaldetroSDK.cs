using UnityEngine;

namespace Zaldetro.Api {
    /// <summary>
    /// SDK entry: initSDK starts the native advert bridge (and registers its listener) before any
    /// ad is loaded.
    /// </summary>
    public class ZaldetroSDK
    {
        static bool logDebug;

        public static void setLogDebug(bool isDebug)
        {
            logDebug = isDebug;
        }

        public static void initSDK()
        {
            if (logDebug)
            {
                Debug.Log("zaldetrosdk: initSDK");
            }
            ZaldetroAdvert.initAdvert();
        }
    }
}
