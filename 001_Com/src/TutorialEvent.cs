/*
 * Shows the tutorial panel named by tutorialName while the game is paused and the HUD is locked,
 * waits for it to close, runs the optional PlayOnTutorialFinished hook, then restores the HUD and
 * resumes play.
 */
using System.Collections;
using ViewState = ViewController.ViewState;

/// <summary>
/// Base event for all tutorial scene game event
/// Includes
/// 	- Tutorial dialog event
/// </summary>
public class TutorialEvent : GameEventObject 
{
	public string tutorialName;

	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.PauseGame();
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

		Singleton<GameUIManager>.instance.tutorialPanelController.Show(tutorialName);
		if(Singleton<GameUIManager>.instance.tutorialPanelController.viewState != ViewState.Closed)
			yield return StartCoroutine(Singleton<GameUIManager>.instance.tutorialPanelController.WaitForClosed());

		IEnumerator coroutineOnTutorialFinished = PlayOnTutorialFinished();
		if(coroutineOnTutorialFinished != null)
			yield return StartCoroutine(PlayOnTutorialFinished());

		
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
		Singleton<GameManager>.instance.ResumeGame();
	}
	
	/// <summary>
	/// Returning null, as this base version does, means Play runs no extra step.
	/// </summary>
	protected virtual IEnumerator PlayOnTutorialFinished()
	{
		return null;
	}
}
