// Stand-in for the app store behind Unity IAP (UnityEngine.Purchasing): every purchase fails unpaid unless a test sets Paid.
namespace UnityEngine.Purchasing
{
    public class StandInStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// Only a test may set this; EngineHost.Reset sets it back to false.
        /// </summary>
        public static bool Paid;

        private readonly IStoreListener listener;

        static StandInStore()
        {
            EngineHost.Resetting += () => Paid = false;
        }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            StandInFrames.Next(() =>
            {
                if (Paid)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            });
        }
    }
}
