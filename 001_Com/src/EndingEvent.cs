/*
 * Plays the finale in a fixed order. It cross-fades to the ending music, shows the ending view,
 * marks the game won and waits for the view. It then plays the closing dialog and shows the win
 * screen until it closes. A thanks panel appears for three seconds, and the splash image fades in.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using ViewState = ViewController.ViewState;

//plays the ending of the game
public class EndingEvent : GameEventObject {
    const string DialogEnding = "Dialog_EndingDialogue";
    public EndingViewController endingViewController;
    public AudioClip endingMusic;

    public override IEnumerator Play() {
        AudioManager.CrossFadeMusic(endingMusic, 1f);
        endingViewController.Show();
        GameManager.instance.WinGame(false);
        yield return StartCoroutine(endingViewController.WaitForReady());

        GameUIManager.instance.dialogPanelController.Show(DialogEnding);
        if (GameUIManager.instance.dialogPanelController.viewState != ViewState.Closed) {
            yield return StartCoroutine(GameUIManager.instance.dialogPanelController.WaitForClosed());
        }

        GameWinViewController gameWinView = GameUIManager.instance.gameWinView;
        // Makes continuing from the level result close the win view, which lets the WaitForClosed
        // below finish.
        gameWinView.levelResultViewController.closeViewOnContinue = true;
        gameWinView.Show();
        yield return StartCoroutine(gameWinView.WaitForClosed());

        endingViewController.thanksPanel.gameObject.SetActive(true);
        //wait for a few seconds
        yield return new WaitForSeconds(3f);
        endingViewController.thanksPanel.gameObject.SetActive(false);

        endingViewController.splashImagePanel.gameObject.SetActive(true);
        // With From(), alpha tweens from 0 up to the image's current alpha over 0.3 seconds, so
        // this is a fade-in.
        endingViewController.splashImagePanel.DOFade(0f, 0.3f).From();
    }
}
