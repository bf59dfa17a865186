/*
 * Turns off revival on game over and creates a 180-second level countdown, naming GameWinEvent as
 * the event to fire when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimerCountdown : GameEventObject
{
	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;

		var timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 180.0f;
		timer.countdownFinishedEvent = "GameWinEvent";
		yield break;
	}
}
