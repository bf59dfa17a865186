using UnityEngine;

/// <summary>
/// Controller for a progress bar composed of game objects.
/// </summary>
public class GameObjectProgressBarController : ProgressBarController
{
    /// <summary>
    /// The game object representing the progress level.
    /// </summary>
    public Transform progressBar;

    /// <summary>
    /// The initial scale of the progress bar game object.
    /// </summary>
    protected Vector3? initialProgressBarScale = null;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    protected virtual void Awake()
    {
        // Captured once; all later scales are fractions of this, so progressBar must be assigned
        // before Awake and its starting scale is the full bar.
        initialProgressBarScale = progressBar.localScale;
    }

    /// <summary>
    /// Updates the progress bar.
    /// </summary>
    protected override void UpdateProgressBar()
    {
        // Nothing is drawn until Awake has recorded the full-size scale.
        if (initialProgressBarScale.HasValue == false)
            return;

        // Calculate the progress percentage.
        float progressPercentage = 0;

        // A zero or negative total keeps the bar empty instead of dividing by it. Example: current
        // 3, total 4 gives 0.75, so an initial x scale of 2 becomes 1.5.
        if (totalValue > 0)
        {
            progressPercentage = currentValue / totalValue;
        }

        Vector3 progressBarScale = progressBar.localScale;

        // Only the axis matching the direction is scaled; the other keeps its current scale.
        if (progressBarDirection == ProgressBarDirection.Horizontal)
        {
            progressBarScale.x = initialProgressBarScale.Value.x * progressPercentage;
        }
        else if (progressBarDirection == ProgressBarDirection.Vertical)
        {
            progressBarScale.y = initialProgressBarScale.Value.y * progressPercentage;
        }

        progressBar.localScale = progressBarScale;
    }
}
