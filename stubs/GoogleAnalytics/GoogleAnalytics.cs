// Stand-in for the Google Analytics plugin: each hit is written to the log, nothing is sent.
using System.Collections.Generic;
using System.Linq;

public enum GoogleAnalyticsHitType
{
    SCREENVIEW,
    EVENT,
    TIMING
}

namespace GoogleAnalytics
{
    /// <summary>
    /// The hit builder. Callers name it both as GoogleAnalytics.Client and, after
    /// `using GoogleAnalytics;`, as Client.
    /// </summary>
    public class Client
    {
        private static GoogleAnalyticsHitType _type;
        private static readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        internal static bool Tracking;

        public static void CreateHit(GoogleAnalyticsHitType type)
        {
            _type = type;
            Fields.Clear();
        }

        public static void SetEventCategory(string category)
        {
            Set("category", category);
        }

        public static void SetEventAction(string action)
        {
            Set("action", action);
        }

        public static void SetEventLabel(string label)
        {
            Set("label", label);
        }

        public static void Send()
        {
            var hit = string.Join(", ", Fields.Select(f => f.Key + "=" + f.Value));
            if (Tracking)
                UnityEngine.Debug.Log("GA " + _type + " hit: " + hit);
            else
                UnityEngine.Debug.LogWarning("GA " + _type + " hit before StartTracking, dropped: " + hit);
            Fields.Clear();
        }

        /// <summary>A value below zero or an empty label is left out of the hit.</summary>
        public static void SendEventHit(string category, string action, string label = "", int value = -1, bool nonInteraction = false)
        {
            CreateHit(GoogleAnalyticsHitType.EVENT);
            SetEventCategory(category);
            SetEventAction(action);
            if (!string.IsNullOrEmpty(label))
                SetEventLabel(label);
            if (value >= 0)
                Set("value", value.ToString());
            if (nonInteraction)
                Set("nonInteraction", "true");
            Send();
        }

        public static void SendScreenHit(string screenName)
        {
            CreateHit(GoogleAnalyticsHitType.SCREENVIEW);
            Set("screen", screenName);
            Send();
        }

        public static void SendUserTimingHit(string category, string variable, int time, string label)
        {
            CreateHit(GoogleAnalyticsHitType.TIMING);
            Set("category", category);
            Set("variable", variable);
            Set("time", time.ToString());
            Set("label", label);
            Send();
        }

        private static void Set(string field, string value)
        {
            Fields.RemoveAll(f => f.Key == field);
            Fields.Add(new KeyValuePair<string, string>(field, value));
        }
    }
}

namespace com.telrania.dice.legends
{
    /// <summary>
    /// The plugin's entry class. It lives in the game's namespace so that the game's
    /// GoogleAnalytics.StartTracking() and GoogleAnalytics.Client find it while the global
    /// GoogleAnalytics namespace still serves `using GoogleAnalytics;`.
    /// </summary>
    public class GoogleAnalytics
    {
        public static void StartTracking()
        {
            global::GoogleAnalytics.Client.Tracking = true;
            UnityEngine.Debug.Log("GA tracking started");
        }

        public class Client : global::GoogleAnalytics.Client
        {
        }
    }
}
