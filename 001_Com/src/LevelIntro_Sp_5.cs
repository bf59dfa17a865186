using System.Collections;
using UnityEngine;

/// <summary>
/// Level intro event on EP 4 Sp level 5 (Survival for 30 sec)
/// </summary>
public class LevelIntro_Sp_5 : LevelIntroEvent 
{	
	protected override IEnumerator PlayOnDialogFinished()
	{
		// Hide controller
		Singleton<VirtualPadController>.instance.TogglePrimaryActionButton(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetButtons(false);
		Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(false);

		// Timer for 30 secs win
		LevelCountdownTimerController timer = new UnityEngine.GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.duration = 30f;		// Count down 30 seconds
		// Here finishing the countdown wins the level.
		timer.countdownFinishedEvent = "GameWinEvent";

		// Don't allows to revive
		Singleton<GameManager>.instance.canReviveWhenGameOver = false;

		yield break;
	}
}
