using System;
using ExternalServices;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the products through the in-app store, which it opens on Start.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Raised once the store is open and prices are known.
    /// </summary>
    public Action AfterInitialized;

    private static readonly BaseProduct[] sold = { Products.NoAds, Products.LevelSkip, Products.TryAgain100 };

    private StoreController controller;

    void Start()
    {
        UnityPurchasing.Initialize(this, Array.ConvertAll(sold, p => p.storeId));
    }

    public void OnInitialized(StoreController controller)
    {
        this.controller = controller;
        if (AfterInitialized != null)
        {
            AfterInitialized();
        }
    }

    public BaseProduct FindProductByStoreId(string storeId)
    {
        return Array.Find(sold, p => p.storeId == storeId);
    }

    /// <summary>
    /// Null until the store has opened.
    /// </summary>
    public string GetLocalizedPrice(BaseProduct product)
    {
        return controller == null ? null : controller.WithID(product.storeId).localizedPriceString;
    }

    public void StartPurchase(BaseProduct product)
    {
        controller.InitiatePurchase(product.storeId);
    }

    public void ProcessPurchase(Product product)
    {
        FindProductByStoreId(product.id).Bought();
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.LogWarningFormat("Purchase of {0} failed: {1}", product.id, reason);
    }
}
