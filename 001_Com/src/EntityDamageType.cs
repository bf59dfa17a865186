/// <summary>
/// Two damage weights, Light (value 0) and Heavy.
/// </summary>
public enum EntityDamageType {
    Light,
    Heavy
}
