/*
 * Runs the pause view. On activation it pauses the game and shows the player's CRON panel; on
 * deactivation it resumes the game. Close hides that panel only when the view is allowed to close,
 * and Quit goes to level selection and sends an analytics event about the quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuController : UIViewController
{
    public Text textLevelObjective;

    protected override void ActivateView()
    {
        base.ActivateView();
        // Pausing at activation and resuming at deactivation keep the game paused exactly while
        // the view is active.
        Singleton<GameManager>.instance.PauseGame();

        // Show the player CRON panel
        Singleton<GameUIManager>.instance.playerCronPanel.Show();
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();
        Singleton<GameManager>.instance.ResumeGame();
    }

    public override void Close()
    {
        // If CanCloseView is false, the CRON panel stays visible, together with the menu.
        if (CanCloseView())
        {
            // Hide the player CRON panel
            Singleton<GameUIManager>.instance.playerCronPanel.Close();
        }

        base.Close();
    }

    public void Continue()
    {
        this.Close();
    }

    public void Retry()
    {
        GameSceneManager.ReloadCurrentScene();
    }

    public void Quit()
    {
        GameSceneManager.GoToScene("LevelSelection", false);

        // Elapsed time uses Time.unscaledTime, so time spent paused is counted; it is sent with
        // the level and the revival count.
        CustomAnalyticsManager.SendLevelQuitEvent(LevelInfoManager.GetCurrentLevel(), Time.unscaledTime - Singleton<GameManager>.instance.levelStartTime, Singleton<GameManager>.instance.revivalCount);
    }
}
