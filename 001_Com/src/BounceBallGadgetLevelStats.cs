/*
 * Per-level stats entry holding the projectile prefab a bounce-ball gadget spawns.
 */
using System;
using UnityEngine;

[Serializable]
public class BounceBallGadgetLevelStats : LevelStats {
    //Determines what projectiles are spawned by the gadget
    public BounceBall bounceBallPrefab;
}
