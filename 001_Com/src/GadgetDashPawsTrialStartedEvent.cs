/*
 * Starts the trial with revive on game over turned off and an 80-second countdown that plays the
 * event named GameOverEvent when it runs out; Play finishes at once.
 */
using System.Collections;

/// <summary>
/// Gadget dash paws trial started event.
/// </summary>
public class GadgetDashPawsTrialStartedEvent : GameEventObject 
{
	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;
		LevelCountdownTimerController timer = new UnityEngine.GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 80f;
		timer.countdownFinishedEvent = "GameOverEvent";
		yield break;
	}
}
