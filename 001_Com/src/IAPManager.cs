using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the products listed in Resources through the store; a product is granted only when the
/// store reports it paid, and PurchaseCompletedEvent tells whether it was.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    private const string ProductDataInResources = "Data/IAPProducts";

    public event Action<IAPProductInfo, bool> PurchaseCompletedEvent;

    private List<IAPProductInfo> productInfos;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        productInfos = DataSerializer.DeserializeXmlInResources<List<IAPProductInfo>>(ProductDataInResources);
        foreach (var info in productInfos)
        {
            info.product = Billing.GetProduct(info.productId);
        }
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

        Billing.InitiatePurchase(info.product, OnPurchased, OnPurchaseFailed);
    }

    void OnPurchased(PurchaseEventArgs args)
    {
        var info = productInfos.Find(i => i.productId == args.purchasedProduct.definition.id);
        if (info.category == IAPProductCategory.NoAds)
        {
            GameDataManager.gameData.noAds = true;
        }
        GameDataManager.Save();

        CustomAnalyticsManager.RecordTransaction(args);
        OnPurchaseCompleted(info, true);
    }

    void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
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
