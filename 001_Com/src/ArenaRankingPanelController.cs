/*
 * Shows the arena leaderboard once Facebook login has completed or been skipped. When the view
 * activates or login completes, it posts the stored record's score once, then fetches the scores.
 * Each request subscribes its completion handler and shows the loading view, and each handler
 * unsubscribes itself. isScorePosted and isGetScoresCompleted stop these steps from repeating, and
 * a null score list leaves the fetch to be retried later. Initialize must set arenaId before the
 * view activates.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class ArenaRankingPanelController : UIViewController
{
    public FacebookLoginPanelController facebookLoginPanelController;
    public LoadingViewController loadingViewController;
    public RankingItemListController rankingItemListController;

    public ScoreInfo currentUserScoreInfo { get; private set; }
    public ArenaId arenaId { get; private set; }

    bool isScorePosted;
    bool isGetScoresCompleted;

    protected override void Awake()
    {
        base.Awake();

        facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        // If the player is already logged in, the login prompt is hidden at once.
        if (facebookLoginPanelController.IsLoginCompleted())
        {
            facebookLoginPanelController.CloseImmediately();
        }

        // Nothing is requested until the player has logged in or chosen to skip; after a login,
        // OnFacebookLoginCompleted continues from here.
        if (!facebookLoginPanelController.IsLoginCompleted() && !facebookLoginPanelController.skipLogin)
            return;

        var arenaRecord = GameDataManager.gameData.GetArenaRecord(arenaId);

        // Post new score
        if (!isScorePosted && arenaRecord != null)
        {
            this.PostScore(arenaRecord);
        }
        // Get ranking list
        else if (!isGetScoresCompleted)
        {
            GetScores();
        }
    }

    void OnDisable()
    {
        // Unsubscribing on disable means no callback reaches a hidden panel. The flags stay unset,
        // so the interrupted step runs again on the next activation.
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;

        if (loadingViewController != null)
            loadingViewController.CloseImmediately();
    }

    public void Initialize(ArenaId arenaId)
    {
        this.arenaId = arenaId;
    }

    void PostScore(ArenaRecord arenaRecord)
    {
        // Removing the handler before adding it keeps a single subscription even if PostScore runs
        // more than once.
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.PostScoreCompletedEvent += OnPostScoreCompleted;

        FacebookGameServicesManager.PostArenaScore(arenaRecord.characterId, arenaId, arenaRecord.playerLevel, arenaRecord.score);

        this.loadingViewController.Show();
        this.loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    public void GetScores()
    {
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent += OnGetScoresCompleted;

        isGetScoresCompleted = false;
        FacebookGameServicesManager.GetArenaScores(arenaId);

        this.loadingViewController.Show();
        this.loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }
    
    void OnFacebookLoginCompleted()
    {
        // When login is skipped, this handler does nothing; ActivateView proceeds on skipLogin
        // instead.
        if (facebookLoginPanelController.skipLogin)
            return;

        ArenaRecord arenaRecord = GameDataManager.gameData.GetArenaRecord(arenaId);

        // Post new score
        if (!isScorePosted && arenaRecord != null)
            PostScore(arenaRecord);
        // Refresh ranking
        else if (!isGetScoresCompleted)
            GetScores();
    }

    void OnPostScoreCompleted(bool result)
    {
        // The post is marked done whatever the result, so it is not retried and the ranking is
        // still fetched.
        this.isScorePosted = true;

        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;

        this.GetScores();
    }

    void OnGetScoresCompleted(List<ScoreInfo> scoreInfoList)
    {
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;

        // A null list means the fetch failed. The flag stays false so a later activation or login
        // retries, and the loading view is left showing Failed.
        if (scoreInfoList == null)
        {
            this.isGetScoresCompleted = false;
            loadingViewController.ChangeState(LoadingViewController.State.Failed);
        }
        else
        {
            this.isGetScoresCompleted = true;
            this.currentUserScoreInfo = null;

            // Determine current user score info
            var userId = FacebookGameServicesManager.GetUserId();
            // The loop does not break, so if the user id appears more than once, the last match is
            // kept.
            for (int i = 0; i < scoreInfoList.Count; i++)
            {
                if (scoreInfoList[i].userId == userId)
                    this.currentUserScoreInfo = scoreInfoList[i];
            }

            // Update content
            this.rankingItemListController.Initialize(scoreInfoList);

            this.loadingViewController.ChangeState(LoadingViewController.State.Success);
            this.loadingViewController.Close();
        }
    }

    public void SelectCurrentUserScore()
    {
        // There is nothing to select when scores have not loaded or the user is not in the list.
        if (this.currentUserScoreInfo == null)
            return;

        this.rankingItemListController.SelectListItem(this.currentUserScoreInfo);
    }
}
