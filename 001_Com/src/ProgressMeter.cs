/*
 * Shows a 0..1 progress as a rounded percentage and as whole steps on a value meter; e.g. 0.46
 * reads 46% and, with 10 steps, gives a meter value of 5. Start copies the step count to the meter
 * before zeroing the progress.
 */
using UnityEngine;

public class ProgressMeter : MonoBehaviour {
	public UnityEngine.UI.Text textProgress;
    public ValueMeter progressMeter;

    public int progressMeterMaxValue = 10;

    private float _progress;
	public float progress {
		get { return _progress; }
		set {
			_progress = Mathf.Clamp01(value);

			textProgress.text = string.Format("{0}%", Mathf.RoundToInt(_progress * 100));
            progressMeter.value = Mathf.RoundToInt(_progress * progressMeterMaxValue);
        }
	}

    private void Start() {
        if(progressMeter.maxValue != progressMeterMaxValue) {
            progressMeter.maxValue = progressMeterMaxValue;
        }
		progress = 0;
	}
}
