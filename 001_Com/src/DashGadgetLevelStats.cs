/*
 * Per-level dash tuning, read by DashGadget through LevelStatsUtility at the gadget's current
 * level.
 */
using System;

[Serializable]
public class DashGadgetLevelStats : LevelStats {
    // The duration of the dash motion in seconds.
    public float dashDuration;
    // Energy cost per activation.
    public float energyCost;
    //damage the player does
    public int dashDamage;
}
