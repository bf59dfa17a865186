/// <summary>
/// The axis a progress bar fills along: horizontal or vertical.
/// </summary>
public enum ProgressBarDirection
{
    Horizontal,
    Vertical
}
