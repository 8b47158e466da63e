// Stands in for the GameAnalytics SDK: each event is recorded in Events (one line per event) and logged.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("[GameAnalytics] " + line);
        }

        public static void NewDesignEvent(string eventName, float eventValue) { Record("Design " + eventName + " " + eventValue); }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("Progression " + progressionStatus + " " + progression01);
        }

        /// <summary>
        /// The receipt and signature are left out of the record here, whereas the real SDK passes
        /// them on for purchase validation.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("Business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }
    }
}
