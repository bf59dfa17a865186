/*
 * Per-level yoyo weapon settings, holding the ball prefab thrown at that level.
 */
using System;

[Serializable]
public class YoyoWeaponLevelStats : LevelStats {
    public YoyoBall yoyoBallPrefab;
}
