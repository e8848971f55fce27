// Stand-in for CodeStage.AntiCheat.Storage.ObscuredPrefs: stores the values plainly through UnityEngine.PlayerPrefs under the same keys.
namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
        public static string GetString(string key, string defaultValue) => UnityEngine.PlayerPrefs.GetString(key, defaultValue);
        public static void SetString(string key, string value) => UnityEngine.PlayerPrefs.SetString(key, value);
        public static float GetFloat(string key, float defaultValue) => UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
        public static void SetFloat(string key, float value) => UnityEngine.PlayerPrefs.SetFloat(key, value);
    }
}
