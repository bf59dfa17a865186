using UnityEngine;

public class ArenaGameOverViewController : GameOverViewController
{
    public UIViewController resultViewController;

    protected override void OnViewReady()
    {
        base.OnViewReady();

        // If no revival was offered, the revival view stays Closed and the result is shown now.
        // Otherwise it waits for the revival decision.
        if (revivalViewController.viewState == ViewState.Closed)
        {
            ShowResult();
        }
    }

    protected override void OnRevivalViewClosed()
    {
        base.OnRevivalViewClosed();

        bool isRevived = revivalViewController.decision;
        // A declined revival leads to the result; a revived player sees no result.
        if (!isRevived)
        {
            ShowResult();
        }
    }

    void ShowResult()
    {
        resultViewController.Show();
        // This view closes once the result view is shown.
        Close();
    }
}
