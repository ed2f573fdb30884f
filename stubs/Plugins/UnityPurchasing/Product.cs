// Stands in for Unity IAP: Product, its definition and metadata, and the ProductCollection of a store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            // Unity allows a separate id per store; here it always equals the plain id.
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        public bool hasReceipt
        {
            get
            {
                return !string.IsNullOrEmpty(receipt);
            }
        }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all
        {
            get
            {
                return products.ToArray();
            }
        }

        public Product WithID(string id)
        {
            for (int i = 0; i < products.Count; i++)
            {
                if (products[i].definition.id == id)
                {
                    return products[i];
                }
            }
            return null;
        }
    }
}
