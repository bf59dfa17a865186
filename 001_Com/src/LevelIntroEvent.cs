/*
 * Base intro flow for levels: pauses the game, shows the scene's intro dialog unless
 * skipIntroDialog is set, runs an optional subclass hook, then resumes the game. Subclasses
 * override PlayOnDialogFinished, and returning null skips that step.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using ViewState = ViewController.ViewState;

/// <summary>
/// Base event for all level intro games event
/// Includes
/// 	- Level intro dialog event
/// </summary>
public class LevelIntroEvent : GameEventObject 
{
	const string PrefixDialogInfoName = "Dialog_";

	public bool skipIntroDialog;

	public override IEnumerator Play()
	{
		Singleton<GameManager>.instance.PauseGame();
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(false);

		if(!skipIntroDialog)
		{
			// The dialog name is the prefix plus the active scene's name, so a scene named Level_1
			// shows Dialog_Level_1.
			string dialogInfoName = PrefixDialogInfoName + SceneManager.GetActiveScene().name;
			Singleton<GameUIManager>.instance.dialogPanelController.Show(dialogInfoName);
			if(Singleton<GameUIManager>.instance.dialogPanelController.viewState != ViewState.Closed)
				yield return StartCoroutine(Singleton<GameUIManager>.instance.dialogPanelController.WaitForClosed());
		}

		IEnumerator coroutineOnDialogFinished = PlayOnDialogFinished();
		if(coroutineOnDialogFinished != null)
			yield return StartCoroutine(coroutineOnDialogFinished);
		
		Singleton<GameUIManager>.instance.ToggleHUDInteractability(true);
		Singleton<GameManager>.instance.ResumeGame();
	}

	protected virtual IEnumerator PlayOnDialogFinished()
	{
		return null;
	}
}
