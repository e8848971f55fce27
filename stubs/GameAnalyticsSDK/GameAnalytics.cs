// Stand-in for GameAnalyticsSDK.GameAnalytics: logs every event; remote configs come from env GA_REMOTE_CONFIGS.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json.Linq;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static JObject remoteConfigs;
        static Action remoteConfigsUpdated;

        public static event EventHandler<bool> onInitialize;

        // Raised once the configs are in (at the end of Initialize). A handler added after that is called when added,
        // as the game subscribes in Start, after GameManager has initialised the SDK.
        public static event Action OnRemoteConfigsUpdatedEvent
        {
            add { remoteConfigsUpdated += value; if (remoteConfigs != null) value?.Invoke(); }
            remove { remoteConfigsUpdated -= value; }
        }

        // GA_REMOTE_CONFIGS holds a JSON object, or the path of a file that holds one; unset means no configs.
        public static void Initialize()
        {
            string setting = Environment.GetEnvironmentVariable("GA_REMOTE_CONFIGS");
            if (!string.IsNullOrWhiteSpace(setting) && File.Exists(setting)) setting = File.ReadAllText(setting);
            try { remoteConfigs = string.IsNullOrWhiteSpace(setting) ? new JObject() : JObject.Parse(setting); }
            catch (Newtonsoft.Json.JsonException e) { remoteConfigs = new JObject(); UnityEngine.Debug.Log("GameAnalytics: GA_REMOTE_CONFIGS is not a JSON object: " + e.Message); }
            UnityEngine.Debug.Log("GameAnalytics initialized, remote configs " + remoteConfigs.ToString(Newtonsoft.Json.Formatting.None));
            onInitialize?.Invoke("GameAnalytics", true);
            remoteConfigsUpdated?.Invoke();
        }

        public static bool IsRemoteConfigsReady() => remoteConfigs != null;

        public static string GetRemoteConfigsContentAsJSON() => (remoteConfigs ?? new JObject()).ToString(Newtonsoft.Json.Formatting.None);

        public static string GetRemoteConfigsValueAsString(string key, string defaultValue)
        {
            JToken token = remoteConfigs?[key];
            if (token == null || token.Type == JTokenType.Null) return defaultValue;
            return token is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : token.ToString(Newtonsoft.Json.Formatting.None);
        }

        public static void NewDesignEvent(string eventName) => Record("design:" + eventName);

        public static void NewProgressionEvent(Enum progressionStatus, string progression01) =>
            Record("progression:" + progressionStatus + ":" + progression01);

        public static void NewAdEvent(Enum adAction, Enum adType, string adSdkName, string adPlacement) =>
            Record("ad:" + adAction + ":" + adType + ":" + adSdkName + ":" + adPlacement);

        public static void NewResourceEvent(Enum flowType, string currency, float amount, string itemType, string itemId) =>
            Record("resource:" + flowType + ":" + currency + ":" + amount.ToString(CultureInfo.InvariantCulture) + ":" + itemType + ":" + itemId);

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
            Record("business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);

        // Each event as text such as "design:Merge:Win" or "progression:Start:Level".
        static void Record(string e) => UnityEngine.Debug.Log("GameAnalytics " + e);
    }
}
