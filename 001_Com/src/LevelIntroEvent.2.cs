using System.Collections;
using UnityEngine;

public class LevelIntro_Level_1 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();

		GenericGameEventPlayer.PlayTutorialEvent ("Tutorial_Movement");
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Level 1 hides every action control, leaving only movement.
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		Singleton<VirtualPadController>.instance.ToggleItemMenuButton (false);
		yield break;
	}
}

public class LevelIntro_Level_2 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();

		GenericGameEventPlayer.PlayTutorialEvent ("Tutorial_Jump");
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Level 2 hides the same controls as level 1.
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		Singleton<VirtualPadController>.instance.ToggleItemMenuButton (false);
		yield break;
	}
}

public class LevelIntro_Level_3 : LevelIntroEvent
{
	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Level 3 hides only the gadget controls, so the primary action button stays available.
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons (false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton (false);
		yield break;
	}
}

public class LevelIntro_Level_5 : LevelIntroEvent
{
	public override void OnEventStarted ()
	{
		base.OnEventStarted ();
		// Subscribed here and removed on the first re-continue, so the handler runs once.
		Singleton<GameManager>.instance.GameReContinuedEvent += OnGameReContinued;
	}

	private void OnGameReContinued()
	{
		// Unregister event.
		Singleton<GameManager>.instance.GameReContinuedEvent -= OnGameReContinued;
	}

	protected override IEnumerator PlayOnDialogFinished ()
	{
		// Revival is turned off before the 60 s timer starts, so running out of time always ends
		// the level as a loss.
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;

		var timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 60.0f;
		timer.countdownFinishedEvent = "GameOverEvent";
		yield break;
	}
}
