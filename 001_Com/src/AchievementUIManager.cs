/*
 * Queues achievement-completed notifications and shows them as banners one at a time. Each id is
 * appended to a pending list; a single coroutine, guarded by isShowingBanner, takes ids in arrival
 * order and waits for each banner to close before showing the next.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AchievementUIManager : MonoBehaviour
{
    public AchievementBannerController achievementBannerController;

    private bool isShowingBanner;

    private List<AchievementId> pendingCompletedAchievementIds = new List<AchievementId>();

    void Awake()
    {
        AchievementManager.AchievementCompletedEvent += OnAchievementCompleted;
    }

    void OnDestroy()
    {
        AchievementManager.AchievementCompletedEvent -= OnAchievementCompleted;
    }

    void OnAchievementCompleted(AchievementId id)
    {
        // Ids completed while a banner is open just join the queue, and the running loop picks
        // them up.
        pendingCompletedAchievementIds.Add(id);

        if (!isShowingBanner)
        {
            StartCoroutine(ShowCompletedAchievementBanner());
        }
    }

    IEnumerator ShowCompletedAchievementBanner()
    {
        isShowingBanner = true;

        while (pendingCompletedAchievementIds.Count > 0)
        {
            AchievementId id = pendingCompletedAchievementIds[0];

            pendingCompletedAchievementIds.RemoveAt(0);

            achievementBannerController.Show(id);
            yield return StartCoroutine(achievementBannerController.WaitForClosed());
        }

        isShowingBanner = false;
    }

    void Update()
    {
        // Pressing L raises a completion for CompleteLevels_Easy.
        if (Input.GetKeyDown(KeyCode.L))
        {
            AchievementManager.OnAchievementCompleted(AchievementId.CompleteLevels_Easy);
        }
    }
}
