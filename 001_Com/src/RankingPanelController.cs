/*
 * Runs the leaderboard flow. After Facebook login, or in Start when login is skipped, it posts the
 * player's total completed-level score; when posting completes it fetches the scores and fills the
 * details panel and the row list from the result. The loading view is shown during each request
 * and set to Failed or Completed when the scores arrive. Score events are subscribed only while
 * the panel is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RankingPanelController : MonoBehaviour
{
    public FacebookLoginPanelController facebookLoginPanelController;
    public LoadingViewController loadingViewController;

    public RankingItemListController rankingItemListController;
    public RankingDetailsPanelController rankingDetailsPanelController;

    public List<ScoreInfo> testScores;

    public ScoreInfo currentUserScoreInfo { get; private set; }

    [ContextMenu("GenerateTestScores")]
    void GenerateTestScores()
    {
        testScores = new List<ScoreInfo>();
        // Editor context-menu helper that creates 100 entries with rank i+1, score 1000−i and id
        // i, so rank 1 scores 1000 and rank 100 scores 901.
        for (int i = 0; i < 100; i++)
        {
            var score = new ScoreInfo();
            score.rank = i + 1;
            score.score = 1000 - i;
            score.userId = i.ToString();
            score.userName = "Player " + i;
            testScores.Add(score);
        }
    }

    void Awake()
    {
        // When skipLogin is set, Start has already posted the score, so the handler returns early
        // instead of posting a second time.
        facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
    }

    void Start()
    {
        // Panel open automatically, post score when facebook is already logged in
        if (facebookLoginPanelController.skipLogin)
        {
            PostScore();
        }
    }

    void OnEnable()
    {
        FacebookGameServicesManager.PostScoreCompletedEvent += OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent += OnGetScoresCompleted;
    }

    void OnDisable()
    {
        // Unsubscribed on disable and subscribed again on enable, so a re-enabled panel gets
        // results.
        FacebookGameServicesManager.PostScoreCompletedEvent -= OnPostScoreCompleted;
        FacebookGameServicesManager.GetScoresCompletedEvent -= OnGetScoresCompleted;
    }

    void PostScore()
    {
        FacebookGameServicesManager.PostScore(GameDataManager.gameData.GetCompletedGameLevelScoreTotal(), LeaderboardType.AllLevels);

        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    public void GetScores()
    {
        FacebookGameServicesManager.GetScores(LeaderboardType.AllLevels);

        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    void OnFacebookLoginCompleted()
    {
        if (facebookLoginPanelController.skipLogin)
        {
            return; // Has logged in, skip this call
        }

        PostScore();
    }

    void OnPostScoreCompleted(bool result)
    {
        // Scores are fetched whatever the post result was, so a failed post still shows the
        // leaderboard.
        GetScores();
    }

    void OnGetScoresCompleted(List<ScoreInfo> scoreInfoList)
    {
        if (scoreInfoList == null)
        {
            loadingViewController.ChangeState(LoadingViewController.State.Failed);
        }
        else
        {
            // Find current user info
            currentUserScoreInfo = null;
            string userId = FacebookGameServicesManager.GetUserId();
            // The loop does not stop at the first match, so if the id appears more than once the
            // last entry wins; with no match the value stays null and the details panel is left as
            // it was.
            for (int i = 0; i < scoreInfoList.Count; i++)
            {
                if (scoreInfoList[i].userId == userId)
                {
                    currentUserScoreInfo = scoreInfoList[i];
                }
            }

            if (currentUserScoreInfo != null)
            {
                rankingDetailsPanelController.Show();
                rankingDetailsPanelController.UpdateDetails(currentUserScoreInfo);
            }

            rankingItemListController.Initialize(scoreInfoList);

            loadingViewController.ChangeState(LoadingViewController.State.Completed);
            loadingViewController.Close();
        }
    }

    public void SelectCurrentUserScore()
    {
        // Does nothing until a fetch has found the current user's entry.
        if (currentUserScoreInfo == null) { return; }

        rankingItemListController.SelectListItem(currentUserScoreInfo);
        rankingItemListController.ScrollToItem(currentUserScoreInfo);
    }
}
