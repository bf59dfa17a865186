/*
 * Runs the achievements screen after a Facebook login: it fetches the user's achievements, posts
 * any not yet published, and only then builds the list and closes the loading view. Requests go
 * through static FacebookGameServicesManager calls and come back through its events, which are
 * subscribed only while this component is enabled. Selecting a list item forwards it to the
 * details panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementPanelController : MonoBehaviour
{
    public FacebookLoginPanelController facebookLoginPanelController;
    public AchievementItemListController achievementItemListController;
    public AchievementDetailsPanelController achievementDetailsPanelController;
    public LoadingViewController loadingViewController;

    /// <summary>
    /// Counts post callbacks, successful or not, for the current batch of unpublished achievements.
    /// </summary>
    int publishedUserAchievementCount;

    /// <summary>
    /// Non-null and non-empty only while a batch is in flight; post callbacks outside a batch are
    /// ignored.
    /// </summary>
    List<FacebookAchievement> unpublishedUserAchievements;

    void Awake()
    {
        facebookLoginPanelController.LoginCompletedEvent += OnFacebookLoginCompleted;
        achievementItemListController.ListItemSelectedEvent += OnListItemSelected;

    }

    void Start()
    {
        // When login is skipped (already logged in), the flow goes on from the fetch, so that the
        // achievements completed since are posted too.
        if (facebookLoginPanelController.skipLogin)
        {
            GetUserAchievements();
        }
    }

    void OnEnable()
    {
        FacebookGameServicesManager.PostUserAchievementCompletedEvent += OnPostUserAchievementCompleted;
        FacebookGameServicesManager.GetUserAchievementsCompletedEvent += OnGetUserAchievementsCompleted;
    }

    void OnDisable()
    {
        FacebookGameServicesManager.PostUserAchievementCompletedEvent -= OnPostUserAchievementCompleted;
        FacebookGameServicesManager.GetUserAchievementsCompletedEvent -= OnGetUserAchievementsCompleted;
    }

    /// <summary>
    /// Returns when login was skipped, because Start already began the fetch in that case.
    /// </summary>
    void OnFacebookLoginCompleted()
    {
        if (facebookLoginPanelController.skipLogin)
        {
            return;
        }

        GetUserAchievements();
    }

    public void GetUserAchievements()
    {
        FacebookGameServicesManager.GetUserAchievements();

        loadingViewController.Show();
        loadingViewController.ChangeState(LoadingViewController.State.Loading);
    }

    /// <summary>
    /// A null list means the fetch failed; the loading view shows an error and the list is not
    /// built.
    /// </summary>
    void OnGetUserAchievementsCompleted(List<FacebookAchievement> userAchievements)
    {
        bool success = userAchievements != null;

        if (success)
        {
            PostUnpublishedUserAchievements();
        }
        else
        {
            loadingViewController.ChangeState(LoadingViewController.State.Error);
        }
    }

    void PostUnpublishedUserAchievements()
    {
        unpublishedUserAchievements = FacebookGameServicesManager.GetUnpublishedUserAchievements();

        // With nothing to post the flow finishes at once; otherwise the list is built after the
        // last post callback.
        if (unpublishedUserAchievements == null || unpublishedUserAchievements.Count == 0)
        {
            OnPostUnpublishedUserAchievementsCompleted();
            return;
        }
        else
        {
            publishedUserAchievementCount = 0;

            foreach (var achievement in unpublishedUserAchievements)
            {
                FacebookGameServicesManager.PostUserAchievement(achievement.id);
                Debug.Log("Post unpublished achievement: " + achievement.id);
            }
        }
    }

    void OnPostUserAchievementCompleted(bool result, string id)
    {
        if (unpublishedUserAchievements== null || unpublishedUserAchievements.Count == 0)
        {
            return;
        }

        if (result)
        {
            FacebookGameServicesManager.AddPublishedUserAchievement(id);
            Debug.Log("Successfully posting unpublished achievement: " + id);
        }
        else
        {
            Debug.Log("Failed posting unpublished achievement: " + id);
        }

        // Failures count too, so the batch still ends: with 3 posts, the third callback finishes
        // it whatever the results.
        publishedUserAchievementCount++;

        if (publishedUserAchievementCount >= unpublishedUserAchievements.Count)
        {
            OnPostUnpublishedUserAchievementsCompleted();
        }
    }

    void OnPostUnpublishedUserAchievementsCompleted()
    {
        // The batch is over, so later post callbacks are ignored.
        unpublishedUserAchievements = null;
        // Builds the list from the full achievement data, which selects the first item and fills
        // the details panel through the selection event.
        achievementItemListController.Initialize(AchievementManager.achievementDataList);

        loadingViewController.ChangeState(LoadingViewController.State.Completed);
        loadingViewController.Close();
    }

    void OnListItemSelected(AchievementListItem listItem)
    {
        achievementDetailsPanelController.UpdateDetails(listItem);
    }
}
