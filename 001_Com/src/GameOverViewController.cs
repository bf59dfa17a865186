/*
 * Runs the game-over screen with retry and quit. On opening it switches to non-looping game-over
 * music and records whether the currency covers the current revival cost. When the view is ready
 * it opens the revival offer if the game allows revival and the currency suffices; if that offer
 * closes with a positive decision, the players are revived and this view closes.
 */
using UnityEngine;

public class GameOverViewController : UIViewController
{
    public RevivalViewController revivalViewController;
    public GameObject buttons;

    private bool hasEnoughCurrencyForRevival;

    public AudioClip music;

    void Start()
    {
        // The handler is attached in Start, so it only sees revival views that close after this
        // object has started.
        revivalViewController.ViewClosedEvent += OnRevivalViewClosed;
    }

    protected void ToggleButtons(bool active)
    {
        buttons.SetActive(active);
    }

    public void Retry()
    {
        GameSceneManager.ReloadCurrentScene();
    }

    public void Quit()
    {
        GameSceneManager.GoToScene("LevelSelection", false);
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        // Change background music
        AudioManager.CrossFadeMusic(music, 0.5f);
        // With looping turned off, the game-over music plays once.
        AudioManager.ToggleMusicLoop(false);

        // The check is made at activation, so currency changes made while the view is open do not
        // change whether the offer appears.
        this.hasEnoughCurrencyForRevival
            = (GameDataManager.gameData.currency >= Singleton<GameManager>.instance.currentRevivalCost);
    }

    protected override void OnViewReady()
    {
        base.OnViewReady();

        if (Singleton<GameManager>.instance.canReviveWhenGameOver && hasEnoughCurrencyForRevival)
        {
            revivalViewController.Show();
        }
    }

    protected virtual void OnRevivalViewClosed()
    {
        if (revivalViewController.decision)
        {
            // Revive player, continue game
            Singleton<GameManager>.instance.RevivePlayersAndContinueGame();
            Close();
        }
        else
        {
            // Do not revive player, let game over view handles the rest
        }
    }
}
