using UnityEngine;
using UnityEngine.UI;

public class LoadingViewController : SceneTransitionController {
	public Text textProgress;
	public ValueMeter progressMeter;
	public int progressMeterMaxValue = 10;
	
	private float _progress;
	/// <summary>
	/// Clamped to 0..1. With a max of 10, a progress of 0.46 shows 46% and 5 meter slots.
	/// </summary>
	public float progress {
		get {
			return _progress;
		}
		set {
			_progress = Mathf.Clamp01(value);
			textProgress.text = string.Format("{0}%", Mathf.RoundToInt(_progress * 100f));
			progressMeter.value = Mathf.RoundToInt(_progress * progressMeterMaxValue);
		}
	}
	
	protected override void ActivateView() {
		base.ActivateView();
		
		// maxValue is written only on a change, presumably to avoid rebuilding the meter
		// needlessly.
		if(progressMeter.maxValue != progressMeterMaxValue) {
			progressMeter.maxValue = progressMeterMaxValue;
		}
		
		progress = 0f;
	}
	
	public override void UpdateLoadingProgress(float progress) {
		base.UpdateLoadingProgress(progress);
		this.progress = progress;
	}
}
