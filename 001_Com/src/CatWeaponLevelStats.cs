/*
 * Per-level settings for the cat weapon, holding the scratch prefab spawned at that level.
 */
using System;

[Serializable]
public class CatWeaponLevelStats : LevelStats {
    public CatScratch scratchPrefab;
}
