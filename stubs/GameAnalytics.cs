// Stand-in for the GameAnalytics SDK: events are printed instead of sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() { Debug.Log("GameAnalytics initialized"); }
        public static void NewDesignEvent(string eventName) { Debug.Log("GameAnalytics design event: " + eventName); }
    }
}
