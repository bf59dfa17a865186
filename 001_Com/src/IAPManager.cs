using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the products listed in Resources through the store (Unity IAP); a product is granted only
/// when the store reports it paid, and PurchaseCompletedEvent tells whether it was.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    private const string ProductDataInResources = "Data/IAPProducts";

    public event Action<IAPProductInfo, bool> PurchaseCompletedEvent;

    private List<IAPProductInfo> productInfos;
    private IStoreController storeController;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        productInfos = DataSerializer.DeserializeXmlInResources<List<IAPProductInfo>>(ProductDataInResources);
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var info in productInfos)
        {
            // The one category, no ads, is bought once and kept.
            builder.AddProduct(info.productId, ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Until the store is initialized no product info has its product, so a purchase fails at once.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        foreach (var info in productInfos)
        {
            info.product = controller.products.WithID(info.productId);
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("In-app purchases unavailable: " + error);
    }

    public List<IAPProductInfo> GetProductInfoOfCategory(IAPProductCategory category)
    {
        return productInfos.FindAll(i => i.category == category);
    }

    public void BuyProduct(string productId)
    {
        var info = productInfos.Find(i => i.productId == productId);
        if (info == null || info.product == null)
        {
            OnPurchaseCompleted(info, false);
            return;
        }

        storeController.InitiatePurchase(info.product);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var info = productInfos.Find(i => i.productId == args.purchasedProduct.definition.id);
        if (info.category == IAPProductCategory.NoAds)
        {
            GameDataManager.gameData.noAds = true;
        }
        GameDataManager.Save();

        CustomAnalyticsManager.RecordTransaction(args);
        OnPurchaseCompleted(info, true);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
        OnPurchaseCompleted(productInfos.Find(i => i.productId == product.definition.id), false);
    }

    void OnPurchaseCompleted(IAPProductInfo info, bool validPurchase)
    {
        if (PurchaseCompletedEvent != null)
        {
            PurchaseCompletedEvent(info, validPurchase);
        }
    }
}
