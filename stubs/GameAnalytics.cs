// Plain stand-in for the GameAnalytics SDK (GameAnalyticsSDK), the analytics service's client: no
// service is reached. After Initialize it keeps and logs each event it is sent; before it, it drops
// the event with a warning.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail,
    }

    public static class GameAnalytics
    {
        static readonly List<string> events = new List<string>();

        public static bool Initialized { get; private set; }

        /// <summary>The events kept so far: "Status:progression01:progression02:progression03" or a design event's id.</summary>
        public static IReadOnlyList<string> Events => events;

        public static void Initialize() => Initialized = true;

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03) =>
            Keep(progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03);

        public static void NewDesignEvent(string eventName) => Keep(eventName);

        static void Keep(string eventId)
        {
            if (!Initialized)
            {
                Debug.LogWarning("GameAnalytics: not initialized, event dropped: " + eventId);
                return;
            }
            events.Add(eventId);
            Debug.Log("GameAnalytics event: " + eventId);
        }

        internal static void Clear()
        {
            events.Clear();
            Initialized = false;
        }
    }
}
