// Stand-in for UnityEngine.Purchasing.ProductDefinition (Unity IAP): a product's id.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }
}
