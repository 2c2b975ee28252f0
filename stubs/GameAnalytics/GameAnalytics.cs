// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): business events are logged instead of sent.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            Debug.Log("GameAnalytics: business " + currency + " " + amount + " " + itemType + " " + itemId);
        }
    }
}
