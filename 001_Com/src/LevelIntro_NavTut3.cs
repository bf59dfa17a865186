using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level intro event on EP 4 Dash paws level 3 (Running jump jump)
/// This level has a game over timer
/// </summary>
public class LevelIntro_NavTut3 : LevelIntroEvent 
{
	public override void OnEventStarted()
	{
		base.OnEventStarted();
		Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
	}

	void OnGameReContinued()
	{
		// The handler only unsubscribes itself and changes nothing else.
		Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
	}

	protected override IEnumerator PlayOnDialogFinished()
	{
		// No revive, so when the 60-second timer runs out the GameOverEvent is played.
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;

		LevelCountdownTimerController timer = new UnityEngine.GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 60f;		// Count down 60 seconds
		timer.countdownFinishedEvent = "GameOverEvent";

		yield break;
	}


}
