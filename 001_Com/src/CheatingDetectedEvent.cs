/*
 * Shows the cheating-detected dialog and waits for it to close. It then sets every player to die
 * in one hit and, if enabled, adds a digital glitch effect to the main camera.
 */
using System.Collections;
using UnityEngine;
using Kino;
using ViewState = ViewController.ViewState;

public class CheatingDetectedEvent : GameEventObject
{
	private const string DialogCheatingDetected = "Dialog_CheatingDetected";

	public bool showGlitchEffect = true;
	public float glitchEffectIntensity = 1.0f;

	public override IEnumerator Play()
	{
		Singleton<GameUIManager>.instance.dialogPanelController.Show (DialogCheatingDetected);

		// If the dialog is already closed right after Show, the wait is skipped and the penalty
		// applies at once.
		if (Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Closed) {
			yield return StartCoroutine (Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed ());
		}

		var players = Singleton<PlayerCharactersManager>.instance.players;
		foreach (var player in players) {
			player.oneHitDeath = true;
		}

		if (showGlitchEffect) {
			var glitchEffect = Camera.main.gameObject.GetComponent<DigitalGlitch> ();
			// Intensity is set only on a newly added component, so an existing glitch keeps its
			// own intensity.
			if (glitchEffect == null) {
				glitchEffect = Camera.main.gameObject.AddComponent<DigitalGlitch> ();
				glitchEffect.intensity = glitchEffectIntensity;
			}
		}
	}
}
