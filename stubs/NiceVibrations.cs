// Stands in for the Nice Vibrations plug-in (MoreMountains.NiceVibrations): haptics are logged instead of felt.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false) => Debug.Log("Haptic: " + type);
    }
}
