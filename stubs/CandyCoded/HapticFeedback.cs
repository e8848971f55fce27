// Stand-in for CandyCoded.HapticFeedback: counts and logs each vibration.
namespace CandyCoded.HapticFeedback
{
    public static class HapticFeedback
    {
        public static int Light, Medium, Heavy;

        public static void LightFeedback() { Light++; UnityEngine.Debug.Log("Haptic: light"); }
        public static void MediumFeedback() { Medium++; UnityEngine.Debug.Log("Haptic: medium"); }
        public static void HeavyFeedback() { Heavy++; UnityEngine.Debug.Log("Haptic: heavy"); }
    }
}
