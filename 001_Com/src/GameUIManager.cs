/*
 * Holds references to the in-game HUD views for the scene, reached as a singleton; for example,
 * the result and pause views use its playerCronPanel. It also listens to game state changes and
 * shows the player panel only while the state is Started.
 */
using UnityEngine;

public class GameUIManager : Singleton<GameUIManager>
{
    public CanvasGroup hudCanvasGroup;
    public PlayerCronPanelController playerCronPanel;

    public UIViewController pauseMenu;
    public UIViewController gameReadyView;
    public GameWinViewController gameWinView;
    public UIViewController gameLoseView;

    public CronPanelController cronPanelController;
    public DialogPanelController dialogPanelController;
    public TutorialPanelController tutorialPanelController;
    public IrisViewController irisViewController;
    public InvisibleViewController invisibleViewController;
    public GadgetUnlockViewController gadgetUnlockViewController;
    public WarningViewController warningViewController;
    public CountdownTimer countdownTimer;

    void Start()
    {
        // The handler is attached in Start, so state changes raised before this object starts are
        // not seen.
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
    }

    public void ToggleHUDInteractability(bool interactable)
    {
        // Setting interactable on the CanvasGroup switches input on or off for every selectable
        // under the HUD.
        hudCanvasGroup.interactable = interactable;
    }

    /// <summary>
    /// Puts a view made at run time on the HUD canvas, keeping its local layout.
    /// </summary>
    public void AddToCanvas(Transform view)
    {
        view.SetParent(hudCanvasGroup.transform, false);
    }

    private void OnGameStateChanged(GameState gameState)
    {
        // Every state other than Started, including pauses and endings, hides the player panel.
        if (gameState == GameState.Started)
        {
            Singleton<PlayerPanelController>.instance.ToggleActive(true);
        }
        else
        {
            Singleton<PlayerPanelController>.instance.ToggleActive(false);
        }
    }
}
