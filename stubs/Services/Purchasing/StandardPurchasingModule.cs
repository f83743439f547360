// Stand-in for UnityEngine.Purchasing.StandardPurchasingModule (Unity IAP): the one store module, the in-process StandInStore.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }
}
