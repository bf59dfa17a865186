/// <summary>
/// Names the game's achievements: first-time goals, Easy/Normal/Hard tiers for levels, currency,
/// stars and enemy kills, upgrade goals for Ali, Comot and Bakar, and a run of Master entries.
/// </summary>
public enum AchievementId {

    CompleteLevel_First,

    CompleteLevels_Easy,
    CompleteLevels_Normal,
    CompleteLevels_Hard,

    Upgrade_First,

    UpgradesCompleted_Ali,
    UpgradesCompleted_Comot,
    UpgradesCompleted_Bakar,

    PlayerRevival_First,

    CollectCurrency_Easy,
    CollectCurrency_Normal,
    CollectCurrency_Hard,

    CollectStars_Easy,
    CollectStars_Normal,
    CollectStars_Hard,

    DestroyEnemy_Easy,
    DestroyEnemy_Normal,
    DestroyEnemy_Hard,

    MasterYoyoBlast,
    MasterAeroBoots,
    MasterIRIS,
    MasterYoyoBounce,
    MasterYoyoShield,
    MasterPawStrike,
    MasterPawSprint,
    MasterCamofur,
    MasterBakarPunch,
    MasterArmorCharge,
    MasterPlasmaShield
}
