/// <summary>
/// The axis a list lays its items along: horizontal or vertical.
/// </summary>
public enum ListItemsOrientation
{
    Horizontal,
    Vertical
}
