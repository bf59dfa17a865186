/*
 * Draws progress by writing currentValue / totalValue into the material's _ProgressX or _ProgressY
 * float, chosen by progressBarDirection.
 */
using UnityEngine;

public class MaterialProgressBarController : ProgressBarController {
	public Renderer progressBar;

	protected override void UpdateProgressBar() {
		float ratio = 0.0f;

		// A total of zero or less shows an empty bar instead of dividing by it.
		if (totalValue > 0.0f) {
			ratio = currentValue / totalValue;
		}

		if (progressBarDirection == ProgressBarDirection.Horizontal) {
			progressBar.material.SetFloat("_ProgressX", ratio);
		} else if (progressBarDirection == ProgressBarDirection.Vertical) {
			progressBar.material.SetFloat("_ProgressY", ratio);
		}
	}
}
