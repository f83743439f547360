// Stand-in for UnityEngine.Purchasing.ConfigurationBuilder (Unity IAP): collects the products to register.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored here, whereas Unity IAP picks its store from them.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(new ProductDefinition(id)));
            return this;
        }
    }
}
