/*
 * Sends gameplay and purchase events to Unity Analytics, and purchases also to GameAnalytics. Each
 * public static method takes a fresh payload from GetUserData, which labels the current gun, hero
 * and level from GameState.SharedInstance. The method adds its own field, tags the event name with
 * the platform and hands both to SendAnalyticsToServer.
 */
using Drasavo.MrGun.Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using GameAnalyticsSDK;

public class AnalyticsController
{
    private const string LevelCompleted = "Level Completed";
    private const string GunSelected = "Gun Selected";
    private const string HeroSelected = "Hero Selected";
    private const string PurchaseSuccessfull = "Purchase Successfull";

    public AnalyticsController()
    {
       
    }

    public static void SendLevelCompleted(int level)
    {
        var data = GetUserData();
        data["Level"] = level;
        string eventToSend = AppendPlatform(LevelCompleted);
        SendAnalyticsToServer(eventToSend, data);
    }

    public static void SendGunSelected(int gunId)
    {
        var data = GetUserData();
        // Replaces the labelled text GetUserData put under Gun Id, such as "Gun :3", with the
        // plain selected number.
        data["Gun Id"] = gunId;
        string eventToSend = AppendPlatform(GunSelected);
        SendAnalyticsToServer(eventToSend, data);
    }

    public static void SendHeroSelected(int heroId)
    {
        var data = GetUserData();
        // As with Gun Id, the plain number overwrites the labelled hero text under the same key.
        data["Hero Id"] = heroId;
        string eventToSend = AppendPlatform(HeroSelected);
        SendAnalyticsToServer(eventToSend, data);
    }

    public static void InAppSuccessAnalytics(string pid, float price)
    {
        // The server's Revenue is rounded to a whole number, e.g. 0.99 becomes 1 and 0.49
        // becomes 0.
        int iprice = (int) Mathf.Round(price);
        var data = GetUserData();
        data["ProductId"] = pid;
        data["Revenue"] = iprice;
        string eventToSend = AppendPlatform(PurchaseSuccessfull);
        SendAnalyticsToServer(eventToSend, data);
        // GameAnalytics takes the amount in cents (99 for 0.99), with the product id as both item
        // type and item id.
        GameAnalytics.NewBusinessEvent("USD", (int) Mathf.Round(price * 100), pid, pid, string.Empty);
    }

    private static void SendAnalyticsToServer(string eventToSend)
    {
        // Events with a null name are dropped without any call to Unity Analytics.
        if (eventToSend == null)
            return;
        Analytics.CustomEvent(eventToSend);
    }

    private static void SendAnalyticsToServer(string eventToSend, Dictionary<string, object> data)
    {
        if (eventToSend == null)
            return;
        Analytics.CustomEvent(eventToSend, data);
    }

    /// <summary>
    /// Every event name gets " GP" appended, so "Level Completed" is sent as "Level Completed GP".
    /// </summary>
    private static string AppendPlatform(string eventName)
    {
        var platform = " GP";

        eventName = eventName + platform;

        return eventName;
    }

    /// <summary>
    /// A new dictionary is built on each call, so one event's extra keys never reach another; level
    /// 12 is stored as "Level :12".
    /// </summary>
    private static Dictionary<string, object> GetUserData()
    {
        var data = new Dictionary<string, object>
        {
            {"Gun Id", ("Gun :" + GameState.SharedInstance.GunID)},
            {"Hero Id", ("Hero : " + GameState.SharedInstance.HeroID)},
            {"Level Id", ("Level :" + GameState.SharedInstance.Level)}
        };
        return data;
    }
}
