/*
 * Adapts the Chartboost SDK's static rewarded-video callbacks to the MobileAdsController events,
 * always at the default location. Initialize attaches the four SDK handlers and then checks
 * availability, which also starts a cache request when no video is ready. Dispose detaches the
 * same handlers before the base cleanup.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAdsController : MobileAdsController {
    public override void Initialize() {
        base.Initialize();

        // The SDK events are static, so these handlers stay attached to the shared SDK until
        // Dispose removes them, and each extra Initialize call would attach another copy.
        Chartboost.didCompleteRewardedVideo += Chartboost_didCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += Chartboost_didFailToLoadRewardedVideo;
        Chartboost.didCloseRewardedVideo += Chartboost_didCloseRewardedVideo;
		Chartboost.didDismissRewardedVideo += Chartboost_didDismissRewardedVideo;

        HasRewardedVideo();
    }

    public override void Dispose() {
        Chartboost.didCompleteRewardedVideo -= Chartboost_didCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo -= Chartboost_didFailToLoadRewardedVideo;
        Chartboost.didCloseRewardedVideo -= Chartboost_didCloseRewardedVideo;
        Chartboost.didDismissRewardedVideo -= Chartboost_didDismissRewardedVideo;

        base.Dispose();
    }

    public override void LoadInterstitial() {
        Debug.LogWarning("Not implemented yet.");
    }

    public override bool ShowInterstitial() {
        Debug.LogWarning("Not implemented yet.");
        return false;
    }

    public override bool HasRewardedVideo() {
        // A false result also starts a cache request below, so a later call may return true once
        // that load finishes.
        var availability = Chartboost.hasRewardedVideo(CBLocation.Default);

        Debug.Log("Has rewarded video : " + availability);

        // Cache rewarded video manually when it's not ready.
        if (!availability) {
            Chartboost.cacheRewardedVideo(CBLocation.Default);
        }

        return availability;
    }

    public override void ShowRewardedVideo() {
        // A cache request is made first, whether or not a video is already cached; the result then
        // arrives only through the handlers below.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
        Chartboost.showRewardedVideo(CBLocation.Default);
    }


    private void Chartboost_didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
        OnRewardedVideoFailToLoad();
    }

    private void Chartboost_didCompleteRewardedVideo(CBLocation location, int reward) {
        OnRewardedVideoCompleted();
    }

    private void Chartboost_didCloseRewardedVideo(CBLocation location) {
        OnRewardedVideoClosed();
    }

    /// <summary>
    /// Close and dismiss both raise the same base Closed event, so listeners cannot tell which of
    /// the two happened.
    /// </summary>
    private void Chartboost_didDismissRewardedVideo(CBLocation location) {
        OnRewardedVideoClosed();
    }
}
