/*
 * Shows scene-loading progress as a percentage and as a meter. The progress setter clamps the
 * value to 0..1 and rounds it for both displays. With progressMeterMaxValue 10, a progress of 0.47
 * shows 47% and a meter value of 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneLoadingViewController : SceneTransitionController
{
    public Text textProgress;
    public ValueMeter progressMeter;
    public int progressMeterMaxValue = 10;

    #region UI values

    float _progress;
    public float progress
    {
        get { return _progress; }
        set
        {
            _progress = Mathf.Clamp01(value);
            textProgress.text = string.Format("{0}%", Mathf.RoundToInt(_progress * 100f));            
            progressMeter.value = Mathf.RoundToInt(_progress * progressMeterMaxValue);
                
        }
    }

    #endregion

    protected override void ActivateView()
    {
        base.ActivateView();

        // Syncing the meter's max on activation makes the setter's rounding scale match the meter,
        // and the progress then restarts at zero.
        if (progressMeter.maxValue != progressMeterMaxValue)
        {
            progressMeter.maxValue = progressMeterMaxValue;
        }

        this.progress = 0f;
    }

    public override void UpdateLoadingProgress(float progress)
    {
        base.UpdateLoadingProgress(progress);
        this.progress = progress;
    }
}
