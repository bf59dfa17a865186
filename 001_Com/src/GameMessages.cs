/// <summary>
/// String keys naming gameplay events: currency gain, level completion and new records, upgrades
/// and the upgrade limit, revival, enemies destroyed by the player, weapon and gadget use, and
/// specific shield, punch, strike and charge feats.
/// </summary>
public static class GameMessages {
    
    public const string CurrencyIncreased = "CurrencyIncreased";

    public const string LevelCompleted = "LevelCompleted";
    public const string NewLevelRecordAdded = "NewLevelRecordAdded";

    public const string NewUpgrade = "NewUpgrade";
    public const string UpgradeLimitReached = "UpgradeLimitReached";

    public const string PlayerRevived = "PlayerRevived";
    public const string EnemyDestroyedByPlayer = "EnemyDestroyedByPlayer";

    public const string UseWeapon = "UseWeapon";
    public const string UseGadget = "UseGadget";

    public const string BlockWithYoyoShield = "BlockWithYoyoShield";
    public const string BlockWithPlasmaShield = "BlockWithPlasmaShield";

    public const string DestroyEnemyWithYoyoBounce = "DestroyedEnemyWithYoyoBounce";
    public const string DestroyEnemyWithBakarPunch = "DestroyEnemyWithBakarPunch";
    public const string StunEnemyWithPawStrike = "StunEnemyWithPawStrike";
    public const string BreakWallWithArmorCharge = "BreakWallWithArmorCharge";
}
