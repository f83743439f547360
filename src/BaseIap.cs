/*
 * Store plumbing for a game's purchase service over Unity IAP. Buy calls exactly one of its callbacks:
 * done when the store reports the purchase paid, failed otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton purchase service over Unity IAP; a subclass must register its products in IapInit, and
/// the store calls back through the IStoreListener methods below.
/// </summary>
public abstract class BaseIap<T> : MonoService<T>, IStoreListener where T : BaseIap<T>
{
    /// <summary>
    /// Null until OnInitialized runs; Buy and GetLocalPrice treat null as a store that is not
    /// ready.
    /// </summary>
    private IStoreController storeController;
    /// <summary>
    /// Only the latest Buy's callbacks are kept: a second Buy replaces them, and EndPurchase clears
    /// both before calling one.
    /// </summary>
    private Action onBuyCompleted;
    private Action onBuyFailed;

    public struct LocalPrice
    {
        public decimal localizedPrice;
        public string symbol;
    }

    public override void OnAwake()
    {
        base.OnAwake();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        IapInit(builder);
        // The builder is handed to Initialize only after IapInit has added the products to it.
        UnityPurchasing.Initialize(this, builder);
    }

    protected abstract void IapInit(ConfigurationBuilder builder);

    public virtual void Buy(string productId, Action onBuyCompleted = null, Action onBuyFailed = null)
    {
        this.onBuyCompleted = onBuyCompleted;
        this.onBuyFailed = onBuyFailed;
        OnPurchaseStart();

        // With no store or an unknown id, the purchase fails at once through OnPurchaseFailed, so
        // onBuyFailed still runs and OnPurchaseEnd follows OnPurchaseStart.
        Product product = storeController == null ? null : storeController.products.WithID(productId);
        if (product == null)
        {
            Debug.LogErrorFormat("[IAP] Can not buy {0}: {1}", productId, storeController == null ? "store not initialized" : "unknown product");
            OnPurchaseFailed(null, storeController == null ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.ProductUnavailable);
            return;
        }

        storeController.InitiatePurchase(product);
    }

    public virtual void OnPurchaseStart()
    {
    }

    public virtual void OnPurchaseEnd()
    {
    }

    public LocalPrice GetLocalPrice(string productId, float defaultPrice, string defaultSymbol, string defaultCurrencyCode)
    {
        Product product = storeController == null ? null : storeController.products.WithID(productId);
        // A missing product or a store price of zero or less falls back to the caller's defaults,
        // as before initialization.
        if (product == null || product.metadata.localizedPrice <= 0)
        {
            return new LocalPrice { localizedPrice = (decimal)defaultPrice, symbol = defaultSymbol };
        }

        string currency = product.metadata.isoCurrencyCode;
        // The default symbol is shown only when the store's ISO code matches defaultCurrencyCode;
        // otherwise the ISO code itself, e.g. EUR, stands as the symbol.
        return new LocalPrice { localizedPrice = product.metadata.localizedPrice, symbol = currency == defaultCurrencyCode ? defaultSymbol : currency };
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogErrorFormat("[IAP] Initialize failed: {0}", error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.LogFormat("[IAP] Purchased {0}", e.purchasedProduct.definition.id);
        EndPurchase(onBuyCompleted);
        // Complete tells Unity IAP the purchase is finished, so it is not handed back again as
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.LogFormat("[IAP] Purchase of {0} failed: {1}", product == null ? "?" : product.definition.id, failureReason);
        EndPurchase(onBuyFailed);
    }

    private void EndPurchase(Action callback)
    {
        // Both callbacks are cleared before the call, so a callback that starts a new Buy keeps
        // that Buy's own callbacks.
        onBuyCompleted = null;
        onBuyFailed = null;
        OnPurchaseEnd();
        if (callback != null)
        {
            callback();
        }
    }
}
