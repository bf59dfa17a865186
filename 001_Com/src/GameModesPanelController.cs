
/*
 * Runs the game mode selection screen and swaps between it and each mode's own view. The static
 * selectedGameMode outlives scene loads, so Start reopens the last chosen mode immediately instead
 * of the selection screen. ShowGameModeView finds the view matching the mode, shows it and closes
 * this panel. ReturnToGameModesSelection reverses that and clears the choice. The cron panel opens
 * and closes together with this panel, and instance is set in Awake so mode views can call back
 * through it.
 */
using UnityEngine;

public class GameModesPanelController : UIViewController
{
    static GameMode? selectedGameMode;

    public PlayerCronPanelController cronPanelController;
    public GameModeViewController[] gameModeViews;

    GameModeViewController selectedGameModeViewController;

    public static GameModesPanelController instance { get; private set; }
    

    protected override void Awake()
    {
        base.Awake();

        instance = this;
    }

    void Start()
    {
        if (selectedGameMode.HasValue)
            this.ShowGameModeView(selectedGameMode.Value, true);
        else
            cronPanelController.Show();
    }

    public override void Show()
    {
        if (this.CanShowView())
        {
            cronPanelController.Show();
        }

        base.Show();
    }

    public override void Close()
    {
        if (this.CanCloseView())
        {
            cronPanelController.Close();
        }

        base.Close();
    }

    public void ShowGameModeView(GameMode gameMode, bool showImmediately)
    {
        selectedGameMode = gameMode;

        foreach (var viewCtrl in gameModeViews)
        {
            if (viewCtrl.gameMode == gameMode)
            {
                this.selectedGameModeViewController = viewCtrl;

                // Start uses the immediate path, so a restored mode appears without a transition.
                if (showImmediately)
                {
                    viewCtrl.ShowImmediately();
                    this.CloseImmediately();
                }
                else
                {
                    viewCtrl.Show();
                    this.Close();
                }

                // Only the first view registered for this mode is used.
                break;
            }
        }
    }

    public void ReturnToGameModesSelection()
    {
        if (this.selectedGameModeViewController == null)
            return;

        // If the mode view cannot close right now, nothing changes, so the stored mode and the
        // visible view stay in step.
        if (!this.selectedGameModeViewController.CanCloseView())
            return;

        this.selectedGameModeViewController.Close();
        this.selectedGameModeViewController = null;
        selectedGameMode = null;

        this.Show();
    }

    public void Exit()
    {
        // Game data is saved before the Title scene loads.
        GameDataManager.Save();

        GameSceneManager.GoToScene("Title", false);
    }
}
