/*
 * Defines an abstract Unity component for player gadgets, driven by action-button down, held, up
 * and cancel calls, whose level is loaded from saved per-gadget stats on Awake, plus the
 * serializable record of gadget id and level.
 */
using UnityEngine;

using System.Collections.Generic;



public abstract class Gadget : MonoBehaviour
{
    public GadgetId gadgetId;
    public int level = 1;
    public List<GadgetId> cancellableGadgets;

    public abstract void OnActionButtonDown();
    public abstract void OnActionButtonPressed();
    public abstract void OnActionButtonUp();
    public abstract void Cancel();

    /// <summary>
    /// Subclasses overriding Awake must call the base version, or the saved level is never applied.
    /// </summary>
    protected virtual void Awake()
    {
        // Assign levels based on previous upgrades
        ApplySavedStats();
    }

    private void ApplySavedStats()
    {
        GameData gameData = GameDataManager.gameData;
        // Without loaded save data, or without an entry for this gadget, level keeps its inspector
        // value (default 1).
        if (gameData == null)
            return;

        GadgetStatsData gadgetStats = GameDataManager.gameData.GetGadgetStatsData(this.gadgetId);
        if (gadgetStats != null)
            this.level = gadgetStats.level;
    }

    public virtual void Initialize(GameObject player)
    {
    }
}

[System.Serializable]
public class GadgetStatsData
{
    public GadgetId gadgetId;
    public int level = 1;

    public GadgetStatsData() { }

    public GadgetStatsData(GadgetId gadgetId)
    {
        this.gadgetId = gadgetId;
    }
}
