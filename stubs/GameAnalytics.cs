// Plain stand-in for the GameAnalytics SDK: no analytics service is reached; each event is printed.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public static class GameAnalytics
    {
        /// <summary>
        /// Unlike the SDK, any currency and item type is accepted without being set up beforehand.
        /// </summary>
        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record(string.Format("resource {0} {1} {2} {3}:{4}", flowType, currency, amount, itemType, itemId));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record(string.Format("design {0} {1}", eventName, eventValue));
        }

        static void Record(string gameEvent)
        {
            Debug.Log("GameAnalytics: " + gameEvent);
        }
    }
}
