/*
 * A timed revival prompt. While the view is Ready, unscaled time fills the slider, and the view
 * closes when the duration is reached. MakeDecision records the choice, takes the cost and
 * refreshes the cron count on yes, then closes. Opening shows the cost and the cron panel; closing
 * hides the panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

public class RevivalViewController : UIViewController {
	public bool decision {get; private set;}
	public Text textRevivalCost;
	public float decisionTimerDuration = 3f;
	public Slider timer;
	private float _elpasedDecisionTime;
	public float elpasedDecisionTime {
		get {
			return _elpasedDecisionTime;
		}
		private set {
			_elpasedDecisionTime = value;
			// The slider runs from 0 to 1; for example, 1.5 s of 3 s gives 0.5.
			timer.value = _elpasedDecisionTime / decisionTimerDuration;
		}
	}
	
	private void Update() {
		if(viewState != ViewState.Ready) {
			return;
		}
		
		// Unscaled time keeps the countdown running when Time.timeScale is 0.
		elpasedDecisionTime += Time.unscaledDeltaTime;
		if(elpasedDecisionTime >= decisionTimerDuration) {
			Close();
		}
	}
	
	protected override void ActivateView() {
		base.ActivateView();
		
		elpasedDecisionTime = 0f;
		// Starting at false means a timeout counts as a decline.
		decision = false;
		textRevivalCost.text = GameData.GetFormattedCurrencyWithUnit(GameManager.instance.currentRevivalCost);
		
		GameUIManager.instance.playerCronPanel.Show();
	}
	
	public override void Close() {
		// Hides the cron panel only when the base view reports that it can close.
		if(CanCloseView()) {
			GameUIManager.instance.playerCronPanel.Close();
		}
		
		base.Close();
	}
	
	public void MakeDecision(bool decision) {
		if(viewState != ViewState.Ready) {
			return;
		}
		
		this.decision = decision;
		if(decision) {
			GameManager.instance.SubstractRevivalCost();
			
			var cronPanelController = GameUIManager.instance.playerCronPanel;
			cronPanelController.UpdateCronCount();
		}
		
		Close();
	}
}
