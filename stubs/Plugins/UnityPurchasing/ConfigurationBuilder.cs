// Stands in for Unity IAP: StandardPurchasingModule and ConfigurationBuilder, the store set-up.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unlike Unity's builder, this one ignores the module passed and only lists the products
    /// added.
    /// </summary>
    public class StandardPurchasingModule
    {
        private static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }
}
