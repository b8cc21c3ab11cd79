namespace Zaldetro.Api {
    public class ZaldetroConstants
    {
        // Value = native result code - 1 (see ZaldetroAdvertDelegate.Callback).
        public enum AdEvent
        {
            AdEventLoaded,
            AdEventLoadFail,
            AdEventShowSuccess,
            AdEventClick,
            AdEventShowFail,
            AdEventClose
        }

        // Placement key of the SDK test screen's rewarded video.
        public const string UserPoints = "user_points";
    }
}
