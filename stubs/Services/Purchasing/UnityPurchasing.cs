// Stand-in for UnityEngine.Purchasing.UnityPurchasing (Unity IAP): initialises the in-process StandInStore with the builder's products at once.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            StandInStore store = new StandInStore(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }
    }
}
