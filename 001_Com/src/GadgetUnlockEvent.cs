/*
 * Plays a gadget unlock with the game paused: the portal effect, a short delay, the unlock view,
 * then saving the unlock, deactivating the portal and opening its exit door. A hook that returns
 * null by default lets subclasses add steps before the game resumes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Gadget unlock event.
/// </summary>
public class GadgetUnlockEvent : GameEventObject 
{
	public GadgetId gadgetId;
	public GadgetPortal gadgetPortal;

	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.PauseGame();
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

		gadgetPortal.TriggerUnlockEffect();

		// The wait counts unscaled real time, so it still runs out whatever time scale the pause
		// sets.
		yield return new WaitForSecondsRealtime(0.5f);

		Singleton<GameUIManager>.instance.gadgetUnlockViewController.Show(gadgetId);

		yield return StartCoroutine(Singleton<GameUIManager>.instance.gadgetUnlockViewController.WaitForClosed());

		GameDataManager.gameData.UnlockGadget(gadgetId);

		gadgetPortal.ToggleActiveState(false);
		gadgetPortal.doorExit.isOpened = true;

		IEnumerator coroutineOnGadgetUnlockViewClosed = PlayOnGadgetUnlockViewClosed();
		if(coroutineOnGadgetUnlockViewClosed != null)
			yield return StartCoroutine(PlayOnGadgetUnlockViewClosed());

		Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
		Singleton<GameManager>.instance.ResumeGame();
	}

	protected virtual IEnumerator PlayOnGadgetUnlockViewClosed()
	{
		return null;
	}
}
