/// <summary>
/// Unlock requirements; None is value 0, the default of unset fields.
/// </summary>
public enum ItemUnlockCondition {
    None,
    PlayerLevel,
    CompletedLevel,
}
