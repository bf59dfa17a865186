/*
 * Pauses the game and locks the HUD, shows a named dialog and waits until the dialog panel closes.
 * It then runs an optional follow-up coroutine and finally restores the HUD and resumes play.
 */
using System.Collections;
using UnityEngine;
using ViewState = ViewController.ViewState;

public class DialogEvent : GameEventObject {
    public string dialogInfoName;

    public override IEnumerator Play() {
        GameManager.instance.PauseGame();
        GameUIManager.instance.ToggleHUDInteractability(false);
        GameUIManager.instance.dialogPanelController.Show(dialogInfoName);
        if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Closed) {
            yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
        }
        // A null from the base version means there is no follow-up; overrides return a coroutine,
        // which runs while the game is still paused.
        IEnumerator coroutineOnDialogFinished = PlayOnDialogFinished();
        if (coroutineOnDialogFinished != null) {
            yield return StartCoroutine(PlayOnDialogFinished());
        }
        GameUIManager.instance.ToggleHUDInteractability(true);
        GameManager.instance.ResumeGame();
    }

    protected virtual IEnumerator PlayOnDialogFinished() {
        return null;
    }
}
