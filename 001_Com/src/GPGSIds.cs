/// <summary>
/// Five achievement id string constants, so callers name a constant rather than repeating its
/// literal.
/// </summary>
public static class GPGSIds {
    public const string achievement_dummy_achievement_1 = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string achievement_dummy_achievement_2 = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string achievement_dummy_achievement_3 = "ACHIEVEMENT_ID_PLACEHOLDER_3";
    public const string achievement_dummy_achievement_4 = "ACHIEVEMENT_ID_PLACEHOLDER_4";
    public const string achievement_dummy_achievement_5 = "ACHIEVEMENT_ID_PLACEHOLDER_5";
}
