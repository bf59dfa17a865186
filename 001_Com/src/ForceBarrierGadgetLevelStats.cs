/*
 * Per-level energy drained per second while the force barrier is on.
 */
using UnityEngine;
using System;
//sets the energy consumption of the level
[Serializable]
public class ForceBarrierGadgetLevelStats : LevelStats {
    public float energyConsumptionRate;
}
