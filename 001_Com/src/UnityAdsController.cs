/*
 * Connects Unity Ads to the MobileAdsController interface. Interstitials play on one placement and
 * rewarded videos on another, and each show result is turned into the base class callbacks.
 */
using UnityEngine.Advertisements;

public class UnityAdsController : MobileAdsController
{
	private const string DefaultPlacementId = "video";
	private const string RewardedPlacementId = "rewardedVideo";

    public UnityAdsController()
	{

	}

	public override void LoadInterstitial()
	{

	}

	/// <summary>
	/// Returns false without showing when the default placement is not ready, so callers can move
	/// on at once.
	/// </summary>
	public override bool ShowInterstitial()
	{
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleInterstitialAdResult };
            Advertisement.Show(DefaultPlacementId, options);
			return true;
        }
        else
        {
            return false;
        }
	}

	public override bool HasRewardedVideo()
	{
        return (Advertisement.IsReady(RewardedPlacementId));
	}

	public override void ShowRewardedVideo()
	{
        var options = new ShowOptions { resultCallback = HandleRewardedVideoResult };
        // Shows without checking readiness; HasRewardedVideo reports whether the placement is
        // ready.
        Advertisement.Show(RewardedPlacementId, options);
	}

	private void HandleInterstitialAdResult(ShowResult result)
	{
		// Finished and skipped both count as a close; a failed show is reported as a load failure.
		switch (result)
		{
		case ShowResult.Finished:
			OnInterstitialAdClosed();
			break;
		case ShowResult.Failed:
			OnInterstitialAdFailToLoad();
			break;
		case ShowResult.Skipped:
			OnInterstitialAdClosed();
			break;
		}
	}

	private void HandleRewardedVideoResult(ShowResult result)
	{
		// Only a finished video counts as completed; a skipped one is reported as closed with no
		// completion.
		switch (result)
		{
		case ShowResult.Finished:
			OnRewardedVideoCompleted();
			break;
		case ShowResult.Failed:
			OnRewardedVideoFailToLoad();
			break;
		case ShowResult.Skipped:
			OnRewardedVideoClosed();
			break;
		}
	}
}
