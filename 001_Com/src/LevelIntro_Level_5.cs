/*
 * When the intro dialog finishes, turns off reviving on game over and starts a countdown of
 * duration 60 whose finishing event is named GameOverEvent. The handler added at event start only
 * unsubscribes itself.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Level_5 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();
		Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
	}

	/// <summary>
	/// Because it removes itself, it runs on the first re-continue at most.
	/// </summary>
	private void OnGameReContinued()
	{
		// Unregister event.
		Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;

		var timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 60.0f;
		timer.countdownFinishedEvent = "GameOverEvent";
		yield break;
	}
}
