/*
 * Puts an interstitial ad between two scenes. A static call stores the destination and loads the
 * advertisement scene. That scene waits for the transition to end, shows an ad and then loads the
 * stored scene. After the ad closes, a player without the no-ads item may be offered the cheapest
 * ads-removal product through the message box, and the next scene loads once that box closes. A
 * static flag makes ShouldShowAds decline once after an ad was actually shown, and the event
 * subscriptions made along the way are removed when handled or on destroy.
 */
using UnityEngine;

public class AdvertisementSceneController : MonoBehaviour
{
    /// <summary>
    /// Static so the destination outlives the scene load that creates this component;
    /// ProceedToNextScene reads it.
    /// </summary>
    private static string NextScene;
    /// <summary>
    /// Written by ShowAds with whether an ad was shown, and consumed once by ShouldShowAds.
    /// </summary>
    private static bool AdsViewedLastTime = false;

    public string messageProcessingPurchase;
    public string messagePurchaseSucceeded;
    public string messagePurchaseFailed;

    public bool shouldPromptToRemoveAds = true;
    
    public static void GoToAdvertisementScene(string nextScene)
    {
        NextScene = nextScene;
        GameSceneManager.GoToScene("Advertisement", false);
    }

    /// <summary>
    /// After a shown ad the first call returns false and clears the flag, so the call after that
    /// asks the ads manager again; with no ads manager it returns false.
    /// </summary>
    public static bool ShouldShowAds()
    {
        if (AdsViewedLastTime)
        {
            AdsViewedLastTime = false;
            return false;
        }

        if (MobileAdsManager.instance == null) return false;
        return MobileAdsManager.instance.ShouldShowInterstitial();
    }

    System.Collections.IEnumerator Start()
    {
        // Showing is deferred frame by frame until the scene transition has finished.
        while (GameSceneManager.IsTransitioning())
        {
            yield return null;
        }

        ShowAds();
    }

    void OnDestroy()
    {
        // Removes subscriptions left behind if the scene goes away before an ad closes or a
        // purchase completes.
        MobileAdsManager.InterstitialAdClosedEvent -= OnAdsClosed;

        if (IAPManager.instance != null)
        {
            IAPManager.instance.PurchaseCompletedEvent -= OnAdsRemovalPurchaseCompleted;
        }
    }

    void ShowAds()
    {
        // Subscribing before ShowInterstitial means a close raised during the call is still
        // handled.
        MobileAdsManager.InterstitialAdClosedEvent += OnAdsClosed;
        bool show = MobileAdsManager.instance.ShowInterstitial();
        AdsViewedLastTime = show;

        // A failed show raises no close event, so the scene is left directly.
        if (!show)
        {
            ProceedToNextScene();
        }
    }

    void OnAdsClosed()
    {
        // The handler removes itself so one ad close leads to one prompt or one scene change.
        MobileAdsManager.InterstitialAdClosedEvent -= OnAdsClosed;

        // don't prompt to remove ads if player already has "remove ads" item
        bool hasNoAdsItem = GameDataManager.gameData.noAds;
        if (!hasNoAdsItem && shouldPromptToRemoveAds)
        {
            PromptToRemoveAds();
        }
        else
        {
            ProceedToNextScene();
        }
    }

    void PromptToRemoveAds()
    {
        // get ads removal products
        var productInfos = IAPManager.instance.GetProductInfoOfCategory(IAPProductCategory.NoAds);
        
        // Only entries with a non-null product are considered; ties keep the first one found.
        IAPProductInfo adsRemovalProductInfo = null;
        if (productInfos != null && productInfos.Count > 0)
        {
            // get ads removal product with lowest price
            foreach (var info in productInfos)
            {
                if (info.product == null) continue;

                if (adsRemovalProductInfo == null || info.product.metadata.localizedPrice < adsRemovalProductInfo.product.metadata.localizedPrice)
                {
                    adsRemovalProductInfo = info;
                }
            }
        }

        // show prompt if there're any product available
        if (adsRemovalProductInfo == null || adsRemovalProductInfo.product == null)
        {
            ProceedToNextScene();
            return;
        }

        // The scene only moves on when the box is closed, so every button path below must end in
        // Close.
        MessageBox.instance.ViewClosedEvent += OnRemoveAdsPromptClosed;
        // Keeps the box open after Yes so it can turn into the processing and then the result
        // message.
        MessageBox.instance.closeViewOnButtonSelected = false;

        // The product's format string receives the product name as {0} and the localized price
        // text as {1}.
        string messagePrompt = string.Format(adsRemovalProductInfo.customPurchasePromptMessageFormat, adsRemovalProductInfo.name, adsRemovalProductInfo.product.metadata.localizedPriceString);
        MessageBox.instance.Show(messagePrompt, MessageBoxButtons.YesNo, result =>
        {
            if (result == MessageBoxResult.Yes)
            {
                // set prompt -> processing purchase
                MessageBox.instance.ChangeContentAndButtons(messageProcessingPurchase, MessageBoxButtons.Ok, a =>
                {
                    // Closing here raises ViewClosedEvent, which loads the next scene whether or
                    // not the purchase result has come back.
                    MessageBox.instance.Close();
                });

                // initiate the purchase process
                IAPManager.instance.PurchaseCompletedEvent += OnAdsRemovalPurchaseCompleted;
                IAPManager.instance.BuyProduct(adsRemovalProductInfo.productId);
            }
            else
            {
                MessageBox.instance.Close();
            }
        });
    }

    void OnAdsRemovalPurchaseCompleted(IAPProductInfo productInfo, bool validPurchase)
    {
        IAPManager.instance.PurchaseCompletedEvent -= OnAdsRemovalPurchaseCompleted;
        string message = validPurchase ? messagePurchaseSucceeded : messagePurchaseFailed;
        // Swaps the processing text for the success or failure message; only Confirm closes the
        // box, which then leads on to the next scene.
        MessageBox.instance.ChangeContentAndButtons(message, MessageBoxButtons.Confirm, result =>
            {
                if (result == MessageBoxResult.Confirm)
                {
                    MessageBox.instance.Close();
                }
            });
    }

    void OnRemoveAdsPromptClosed()
    {
        MessageBox.instance.ViewClosedEvent -= OnRemoveAdsPromptClosed;
        ProceedToNextScene();
    }

    void ProceedToNextScene()
    {
        // Uses the destination stored by GoToAdvertisementScene.
        GameSceneManager.GoToScene(NextScene, false);
    }
}
