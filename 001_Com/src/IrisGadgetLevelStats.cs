/*
 * Per-level energy drained per second while slow motion is on.
 */
using UnityEngine;
using System;

[Serializable]
public class IrisGadgetLevelStats : LevelStats {
    public float energyConsumptionRate;
}
