/// <summary>
/// Vertical anchor choices; Top is value 0.
/// </summary>
public enum StatusEffectPositionAnchor {
    Top,
    Center,
    Bottom
}
