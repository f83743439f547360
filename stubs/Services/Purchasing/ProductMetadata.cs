// Stand-in for UnityEngine.Purchasing.ProductMetadata (Unity IAP): the store's price; the stand-in store knows none (0, no currency).
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public decimal localizedPrice { get; }

        public string isoCurrencyCode { get; } = string.Empty;
    }
}
