/*
 * Defines the per-provider ad interface that MobileAdsManager drives. Subclasses implement the
 * load and show calls and report SDK results by calling the protected On* methods, which log and
 * raise the matching instance events. Initialize and Dispose do nothing by default, so overrides
 * decide what to attach and release.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class MobileAdsController {
	public abstract void LoadInterstitial();
	public abstract bool ShowInterstitial();

    public abstract bool HasRewardedVideo();
    public abstract void ShowRewardedVideo();

    public event Action InterstitialAdFailToLoadEvent;
	public event Action InterstitialAdClosedEvent;
    public event Action RewardedVideoCompletedEvent;
    public event Action RewardedVideoFailToLoadEvent;
    public event Action RewardedVideoClosedEvent;

    public virtual void Initialize() {
    }

    public virtual void Dispose() {
    }

    /// <summary>
    /// Each On* method checks for null first because raising an event with no subscribers would
    /// throw; without listeners the call only logs.
    /// </summary>
    protected virtual void OnInterstitialAdFailToLoad() {
        Debug.Log("Interstitial Ad fail to load.");

        if (InterstitialAdFailToLoadEvent != null) {
            InterstitialAdFailToLoadEvent();
        }
    }

    protected virtual void OnInterstitialAdClosed() {
        Debug.Log("Interstitial Ad closed.");

        if (InterstitialAdClosedEvent != null) {
            InterstitialAdClosedEvent();
        }
    }

    protected virtual void OnRewardedVideoCompleted() {
        Debug.Log("Rewarded video completed.");

        if (RewardedVideoCompletedEvent != null) {
            RewardedVideoCompletedEvent();
        }
    }

    protected virtual void OnRewardedVideoFailToLoad() {
        Debug.Log("Rewarded video fail to load.");

        if (RewardedVideoFailToLoadEvent != null) {
            RewardedVideoFailToLoadEvent();
        }
    }

    protected virtual void OnRewardedVideoClosed() {
        Debug.Log("Rewarded video closed.");

        if (RewardedVideoClosedEvent != null) {
            RewardedVideoClosedEvent();
        }
    }
}
