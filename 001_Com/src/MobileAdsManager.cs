/*
 * Holds one persistent ad manager that turns the two inspector-chosen providers into controllers
 * and forwards their events as static events. Start builds and initializes the controllers and
 * then subscribes. Interstitial requests are dropped when game data has no-ads set, and rewarded
 * video uses a loading flag that drives a waiting panel and blocks repeat requests until a
 * completed, closed or failed event clears it. OnDestroy disposes and unsubscribes only for the
 * surviving instance.
 */
using System;
using UnityEngine;

// A wrapper class for the mobile ads API.
// We should only work with the mobile ads API from here.
public class MobileAdsManager : Singleton<MobileAdsManager> {
    public MobileAdsProvider interstitialAdsProvider;
    public MobileAdsProvider rewardedVideoProvider;

    private MobileAdsController interstitialAdsController;
    private MobileAdsController rewardedVideoController;

	public static event Action InterstitialAdFailToLoadEvent;
	public static event Action InterstitialAdClosedEvent;
    public static event Action RewardedVideoCompletedEvent;
    public static event Action RewardedVideoFailToLoadEvent;
    public static event Action RewardedVideoClosedEvent;

    private bool _isLoadingRewardedVideo;
    public bool isLoadingRewardedVideo {
        get { return _isLoadingRewardedVideo; }
        // Setting the flag also shows or closes the rewarded-ad panel when one exists, so the
        // panel follows the flag.
        private set {
            _isLoadingRewardedVideo = value;

            if (RewardedAdPanelController.instance != null) {
                if (_isLoadingRewardedVideo) {
                    RewardedAdPanelController.instance.Show();
                } else {
                    RewardedAdPanelController.instance.CloseImmediately();
                }
            }
        }
    }

    private void Awake() {
        if (instance != null && instance != this) {
            // It seems that we only destroy the game object that the script is attached to when destroying it.
            Destroy(gameObject);
        } else {
            // Keep one instance alive through scene changes.
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start() {
        interstitialAdsController = CreateMobileAdsController(interstitialAdsProvider);

        // When both providers match, one controller serves interstitials and rewarded video, so
        // the two fields point to the same object.
        if (rewardedVideoProvider == interstitialAdsProvider) {
            rewardedVideoController = interstitialAdsController;
        } else {
            rewardedVideoController = CreateMobileAdsController(rewardedVideoProvider);
        }
        
        interstitialAdsController.Initialize();
        // A shared controller is initialized only once; for Chartboost a second call would attach
        // its SDK handlers twice.
        if (rewardedVideoController != interstitialAdsController) {
            rewardedVideoController.Initialize();
        }

        // Subscribe to events
        interstitialAdsController.InterstitialAdClosedEvent += OnInterstitialAdClosed;
        interstitialAdsController.InterstitialAdFailToLoadEvent += OnInterstitialAdFailToLoad;
        rewardedVideoController.RewardedVideoCompletedEvent += OnRewardedVideoCompleted;
        rewardedVideoController.RewardedVideoClosedEvent += OnRewardedVideoClosed;
        rewardedVideoController.RewardedVideoFailToLoadEvent += OnRewardedVideoFailToLoad;
    }

    private void OnDestroy() {
        // Duplicate instances destroyed in Awake never own the controllers, so only the singleton
        // releases them.
        if (this != Singleton<MobileAdsManager>.instance) {
            return;
        }

        if (interstitialAdsController != null) {
            interstitialAdsController.Dispose();
            // Unsubscribe events
            interstitialAdsController.InterstitialAdClosedEvent -= OnInterstitialAdClosed;
            interstitialAdsController.InterstitialAdFailToLoadEvent -= OnInterstitialAdFailToLoad;
        }

        if (rewardedVideoController != null) {
            // A shared controller was already disposed above, so it is not disposed twice; its
            // rewarded-video subscriptions are still removed here.
            if (rewardedVideoController != interstitialAdsController) {
                rewardedVideoController.Dispose();
            }
            // Unsubscribe events
            rewardedVideoController.RewardedVideoCompletedEvent -= OnRewardedVideoCompleted;
            rewardedVideoController.RewardedVideoClosedEvent -= OnRewardedVideoClosed;
            rewardedVideoController.RewardedVideoFailToLoadEvent -= OnRewardedVideoFailToLoad;
        }
    }

    /// <summary>
    /// Any provider value other than these three yields null.
    /// </summary>
    private MobileAdsController CreateMobileAdsController(MobileAdsProvider provider) {
        if (provider == MobileAdsProvider.Unity) {
            return new UnityAdsController();
        } else if (provider == MobileAdsProvider.Chartboost) {
            return new ChartboostAdsController();
        } else if (provider == MobileAdsProvider.Google) {
            return new GoogleAdsController();
        }
        return null;
    }

    /// <summary>
    /// Missing game data counts as ads allowed, so interstitials show until a no-ads flag is
    /// loaded.
    /// </summary>
    public bool ShouldShowInterstitial() {
        var gameData = GameDataManager.gameData;
        if (gameData == null) {
            return true;
        }
        return !gameData.noAds;
    }

    public void LoadInterstitial() {
        if (!ShouldShowInterstitial()) {
            return;
        }

        interstitialAdsController.LoadInterstitial();
    }

    public bool ShowInterstitial() {
        if (!ShouldShowInterstitial()) {
            return false;
        }

        return interstitialAdsController.ShowInterstitial();
    }

    public bool HasRewardedVideo() {
        return rewardedVideoController.HasRewardedVideo();
    }

    public void ShowRewardedVideo() {
        // While a request is pending, further taps are ignored; only the completed, failed or
        // closed handlers below reset the flag.
        if (isLoadingRewardedVideo) {
            return;
        }

        isLoadingRewardedVideo = true;

        rewardedVideoController.ShowRewardedVideo();
    }

    #region Events

    protected virtual void OnInterstitialAdFailToLoad() {
        if (InterstitialAdFailToLoadEvent != null) {
            InterstitialAdFailToLoadEvent();
        }
    }

    protected void OnInterstitialAdClosed() {
        if (InterstitialAdClosedEvent != null) {
            InterstitialAdClosedEvent();
        }
    }

    protected virtual void OnRewardedVideoCompleted() {
        // Clearing the flag before raising the event closes the waiting panel first and lets a
        // listener start another video straight away.
        isLoadingRewardedVideo = false;

        if (RewardedVideoCompletedEvent != null) {
            RewardedVideoCompletedEvent();
        }
    }

    protected virtual void OnRewardedVideoFailToLoad() {
        isLoadingRewardedVideo = false;

        if (RewardedVideoFailToLoadEvent != null) {
            RewardedVideoFailToLoadEvent();
        }
    }

    protected virtual void OnRewardedVideoClosed() {
        isLoadingRewardedVideo = false;

        if (RewardedVideoClosedEvent != null) {
            RewardedVideoClosedEvent();
        }
    }

    #endregion
}
