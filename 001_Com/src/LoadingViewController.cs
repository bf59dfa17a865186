using UnityEngine;
using UnityEngine.UI;

public class LoadingViewController : SceneTransitionController {
	/// <summary>
	/// Callers name the same outcome differently: Completed, Success and Done show the completed
	/// panel, Failed and Error the failed one, Loading and LoadingGameData the loading one.
	/// </summary>
	public enum State {
		Loading,
		LoadingGameData,
		Completed,
		Success,
		Done,
		Failed,
		Error
	}
	
	public Text textProgress;
	public ValueMeter progressMeter;
	public int progressMeterMaxValue = 10;
	public GameObject loadingPanel;
	public GameObject completedPanel;
	public GameObject failedPanel;
	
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
	
	public void ChangeState(State state) {
		SetPanelActive(loadingPanel, state == State.Loading || state == State.LoadingGameData);
		SetPanelActive(completedPanel, state == State.Completed || state == State.Success || state == State.Done);
		SetPanelActive(failedPanel, state == State.Failed || state == State.Error);
	}
	
	/// <summary>
	/// A view may leave out a panel it does not show.
	/// </summary>
	private void SetPanelActive(GameObject panel, bool active) {
		if(panel != null) {
			panel.SetActive(active);
		}
	}
}
