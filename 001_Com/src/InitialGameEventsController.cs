/*
 * Plays at most one startup event when the scene starts. It checks the events in priority order
 * and returns after the first one it plays. The update and store events are skipped entirely in
 * debug builds, and the store event also needs at least one level record. The daily reward comes
 * next, followed by a new pop-up message.
 */
using UnityEngine;

public class InitialGameEventsController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (ApplicationInfo.IsDebug == false)
        {
            // Proceed game update and bonus event
            if (GameEventManager.IsEventPlayedBefore("ProceedGameUpdateEvent") == false)
            {
                Singleton<GameEventManager>.instance.PlayEvent("ProceedGameUpdateEvent", null, false);

                return;
            }

            // Proceed store event
            if (GameEventManager.IsEventPlayedBefore("ProceedStoreEvent") == false &&
                GameDataManager.gameData.levelRecords.Count > 0)
            {
                Singleton<GameEventManager>.instance.PlayEvent("ProceedStoreEvent", null, false);

                return;
            }
        }

        // Proceed daily reward event
        if (GameDataManager.gameData.CanClaimDailyReward())
        {
            Singleton<GameEventManager>.instance.PlayEvent("DailyRewardEvent", null, false);

            return;
        }

        // Proceed pop up message
        if (PopUpMessageLoader.HasNewPopUpMessage())
        {
            Singleton<GameEventManager>.instance.PlayEvent("PopUpMessageEvent", null, false);

            return;
        }
    }
}
