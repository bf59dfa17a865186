/*
 * Per-level energy drained per second while invisibility is on.
 */
using System;
using UnityEngine;

[Serializable]
public class InvisibleGadgetLevelStats : LevelStats {
    public float energyConsumptionRate;
}
