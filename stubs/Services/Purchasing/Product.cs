// Stand-in for UnityEngine.Purchasing.Product (Unity IAP): a registered product.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }
    }
}
