using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleAdsController : MobileAdsController {

    public const string InterstitialID_Android = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    public const string InterstitialID_iOS = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    private InterstitialAd interstitialAd;

    public override void Dispose() {
        base.Dispose();

        if (interstitialAd != null) {
            interstitialAd.OnAdClosed -= OnInterstitialAdClosed;
            interstitialAd.OnAdFailedToLoad -= OnInterstitialAdFailToLoad;
        }

        if (interstitialAd != null) {
            interstitialAd.Destroy();
            interstitialAd = null;
        }
    }

    public override void LoadInterstitial() {
        string interstitialId = null;

        #if UNITY_ANDROID
        interstitialId = InterstitialID_Android;
        #elif UNITY_IOS
        interstitialId = InterstitialID_iOS;
        #endif

        // Release the existed one.
        if (interstitialAd != null) {
            interstitialAd.Destroy();
            interstitialAd = null;
        }

        // Create new one.
        interstitialAd = new InterstitialAd(interstitialId);

        // Create and request an ad.
        AdRequest request = new AdRequest.Builder().Build();

        interstitialAd.OnAdFailedToLoad += OnInterstitialAdFailToLoad;

        interstitialAd.LoadAd(request);

        Debug.Log("load interstitialAd");
    }

    public override bool ShowInterstitial() {
        // Manualy check whether interstitial is loaded.
        // Unlike AdMob SDK 5.x, in 6.x there is no "Fail To Load" event. We have to add a handler manually.
        // The plugin itself is still checking whether the interstitial is loaded when show and does nothing when no ad to show.
        // However, with this check we can do something else like a custom alert.
        if (interstitialAd != null) {
            var isInterstitialAdLoaded = interstitialAd.IsLoaded();
            Debug.Log("isInterstitialAdLoaded: " + isInterstitialAdLoaded);
            if (isInterstitialAdLoaded) {
                interstitialAd.OnAdClosed += OnInterstitialAdClosed;
                interstitialAd.Show();
                return true;
            }
        }
        return false;
    }

    public override bool HasRewardedVideo() {
        Debug.LogWarning("Not implemented yet.");
        return false;
    }

    public override void ShowRewardedVideo() {
        Debug.LogWarning("Not implemented yet.");
    }

    private void OnInterstitialAdClosed(object sender, EventArgs e) {
        if (interstitialAd != null) {
            interstitialAd.OnAdClosed -= OnInterstitialAdClosed;
        }
        OnInterstitialAdClosed();
    }

    // Unlike AdMob SDK 5.x, in 6.x there is no "Fail To Load" event. We have to call OnInterstitialAdFailToLoad manually.
    private void OnInterstitialAdFailToLoad(object sender, AdFailedToLoadEventArgs e) {
        if (interstitialAd != null) {
            interstitialAd.OnAdFailedToLoad -= OnInterstitialAdFailToLoad;
        }
        OnInterstitialAdFailToLoad();
    }
}
