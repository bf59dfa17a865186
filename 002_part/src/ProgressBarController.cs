/*
 * Holds a value kept between zero and totalValue and asks the subclass to redraw through
 * UpdateProgressBar whenever that value changes.
 */
using UnityEngine;

public abstract class ProgressBarController : MonoBehaviour {
	public ProgressBarDirection progressBarDirection;
	public float totalValue = 100.0f;
	public float initialValue = 100.0f;

	protected float currentValue;

#region Unity Lifecycle
	protected virtual void Start() {
		SetCurrentValue(initialValue);
		// Called again because SetCurrentValue skips the redraw when initialValue equals
		// currentValue, such as when both are zero.
		UpdateProgressBar();
	}
#endregion

#region Property Modifier Functions
	public void Add(float value) {
		SetCurrentValue(currentValue + value);
	}

	public void Substract(float value) {
		SetCurrentValue(currentValue - value);
	}
#endregion

#region Property Accessor Functions
	public float GetCurrentValue() {
		return currentValue;
	}

	public void SetCurrentValue(float newValue) {
		if (currentValue != newValue) {
			newValue = Mathf.Clamp(newValue, 0.0f, totalValue);

			// The second compare catches values clamped back to the current one: at 100 of 100,
			// Add(5) clamps to 100 and no redraw happens.
			if (currentValue != newValue) {
				currentValue = newValue;
				UpdateProgressBar();
			}
		}
	}

	public void SetTotalValue(float newValue) {
		// currentValue is not re-clamped here; the next SetCurrentValue clamps it to the new
		// total.
		totalValue = newValue;
		UpdateProgressBar();
	}
#endregion

#region Abstract Functions
	protected abstract void UpdateProgressBar();
#endregion
}
