/*
 * Per-level energy drained per second while the yoyo shield is held.
 */
using UnityEngine;
using System;

[Serializable]
public class YoyoShieldGadgetLevelStats : LevelStats {
    public float energyConsumptionRate;
}
