/*
 * Saved per-character stats, looked up in GameData by playerId.
 */
using System;

[Serializable]
public class PlayerStatsData {
    public CharacterId playerId;
    public int hpMax;
    public GadgetId[] equippedGadgets;
    public int weaponLevel = 1;
}
