/// <summary>
/// Platform kinds; Normal is value 0, the default of unset fields.
/// </summary>
public enum ArenaPlatformType {
    Normal,
    Trap
}
