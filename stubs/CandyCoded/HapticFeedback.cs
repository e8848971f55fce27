// Stand-in for CandyCoded.HapticFeedback: logs each vibration.
namespace CandyCoded.HapticFeedback
{
    /// <summary>
    /// Unlike the real plugin, nothing vibrates.
    /// </summary>
    public static class HapticFeedback
    {
        public static void LightFeedback() => UnityEngine.Debug.Log("Haptic: light");
        public static void MediumFeedback() => UnityEngine.Debug.Log("Haptic: medium");
        public static void HeavyFeedback() => UnityEngine.Debug.Log("Haptic: heavy");
    }
}
