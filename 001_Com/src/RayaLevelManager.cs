using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Holds the level's green packet counts and sends this level's analytics events on game state
/// changes.
/// </summary>
public class RayaLevelManager : Singleton<RayaLevelManager>
{
    public int totalGreenPacketCount
    {
        get;
        set;
    }

    private int _collectedGreenPacketCount;

    public int collectedGreenPacketCount
    {
        get
        {
            return _collectedGreenPacketCount;
        }
        set
        {
            _collectedGreenPacketCount = value;
            // Every change is pushed to the HUD panel, so that singleton must exist whenever the
            // count is set.
            RayaGreenPacketPanelController.instance.greenPacketCount = _collectedGreenPacketCount;
        }
    }

    void Start()
    {
        GameManager.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.Started)
        {
            // A Started state raised after a revival is not counted as a new attempt; only plays
            // with zero revivals send it.
            if (GameManager.instance.revivalCount <= 0)
            {
                SendLevelStartedEvent();
            }
        }
        else if (gameState == GameState.Completed)
        {
            // levelClearTime is reported as playTime, together with the number of revivals used.
            SendLevelCompletedEvent(GameManager.instance.levelClearTime, GameManager.instance.revivalCount);
        }
        else if (gameState == GameState.GameOver)
        {
            SendLevelFailedEvent(GameManager.instance.levelPlayTime, GameManager.instance.revivalCount);
        }
    }

    public static void SendLevelStartedEvent()
    {
        /* 
         * "Level Started" analytics event allows us to know how
         * many times a player attempts to play a level.
         */
        Analytics.CustomEvent("Level Started - HariRayaSpecial", null);
    }

    public static void SendLevelCompletedEvent(float playTime, int revivalCount)
    {
        /* 
         * "Level Completed" analytics event allows us to know about
         * the success rate of a player in passing a level and the
         * average time required.
         * 
         * This information can be used to determine if a level has
         * been 'designed' for a player.
         */
        Dictionary<string, object> analyticsEventProperties = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };
        // The level name is part of the event name. Renaming it starts a separate event stream in
        // the analytics data.
        Analytics.CustomEvent("Level Completed - HariRayaSpecial", analyticsEventProperties);
    }

    public static void SendLevelFailedEvent(float playTime, int revivalCount)
    {
        /* 
         * "Level Failed" analytics event allows us to know about
         * the number of places where a player usually fails at.
         * 
         * This information can be used to determine if a level has
         * been 'designed' for a player.
         */
        Dictionary<string, object> analyticsEventProperties = new Dictionary<string, object>
        {
            { "playTime", playTime },
            { "revivalCount", revivalCount }
        };
        // Uses the same properties as the completed event, so failed and completed plays can be
        // compared.
        Analytics.CustomEvent("Level Failed - HariRayaSpecial", analyticsEventProperties);
    }
}
