/*
 * Static helpers that turn level lifecycle moments and store purchases into Unity Analytics calls.
 * Each level method builds a fresh string-keyed parameter dictionary and sends it under one of
 * five fixed event names, so these names and keys are what the analytics reports receive. The
 * completed, failed and quit events carry the same three keys, level, playTime and revivalCount,
 * so they can be compared directly. The started and revive events carry only the level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class CustomAnalyticsManager
{
    private const string LevelStartedEvent = "Level Started";
    private const string LevelCompletedEvent = "Level Completed";
    private const string LevelFailedEvent = "Level Failed";
    private const string LevelQuitEvent = "Level Quit";
    private const string LevelReviveEvent = "Level Revive";

    /// <summary>
    /// Each call builds a new dictionary, so nothing is shared between events; a key added twice
    /// would make Dictionary.Add throw.
    /// </summary>
    public static void SendLevelCompletedEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("level", level);
        eventParameters.Add("playTime", playTime);
        eventParameters.Add("revivalCount", revivalCount);
		Analytics.CustomEvent(LevelCompletedEvent, eventParameters);
    }

    public static void SendLevelFailedEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("level", level);
        eventParameters.Add("playTime", playTime);
        eventParameters.Add("revivalCount", revivalCount);
        Analytics.CustomEvent(LevelFailedEvent, eventParameters);
    }

    public static void SendLevelQuitEvent(int level, float playTime, int revivalCount)
    {
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("level", level);
        eventParameters.Add("playTime", playTime);
        eventParameters.Add("revivalCount", revivalCount);
        Analytics.CustomEvent(LevelQuitEvent, eventParameters);
    }

    public static void SendLevelReviveEvent(int level)
    {
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("level", level);
        Analytics.CustomEvent(LevelReviveEvent, eventParameters);
    }

    public static void SendLevelStartedEvent(int level)
    {
        Dictionary<string, object> eventParameters = new Dictionary<string, object>();
        eventParameters.Add("level", level);
        Analytics.CustomEvent(LevelStartedEvent, eventParameters);
    }

    /// <summary>
    /// Reports the purchased product's store id with its localized price and ISO currency code, all
    /// taken from the product's metadata in the purchase arguments.
    /// </summary>
    public static void RecordTransaction(PurchaseEventArgs args)
    {
        Analytics.Transaction(args.purchasedProduct.definition.id, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode);
    }
}
