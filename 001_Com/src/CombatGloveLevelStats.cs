/*
 * Per-level combat glove settings: hit effect, combo length and damage multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class CombatGloveLevelStats : LevelStats {
    public Transform hitEffectPrefab;
    public int maxHitCount = 1;

    public float damageMultiplier = 1f;
}
