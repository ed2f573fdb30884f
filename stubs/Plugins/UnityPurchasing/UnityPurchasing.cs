// Stands in for Unity IAP: UnityPurchasing, the store controller and its extensions. Every purchase is declined
// unless a test has set PaidForTests.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        // Only tests set this: while it is true the store takes payment and issues a signed receipt.
        public static bool PaidForTests;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection collection;

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                List<Product> list = new List<Product>();
                for (int i = 0; i < definitions.Count; i++)
                {
                    // No price is configured for a product in this store.
                    list.Add(new Product(definitions[i], new ProductMetadata(string.Empty)));
                }
                collection = new ProductCollection(list);
            }

            public ProductCollection products
            {
                get
                {
                    return collection;
                }
            }

            public void InitiatePurchase(Product product)
            {
                if (!PaidForTests)
                {
                    Debug.Log("Store: payment declined for " + product.definition.id);
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = StoreReceipt.Issue(product.definition.storeSpecificId, product.transactionID, Application.identifier);
                if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
                {
                    // A consumable that has been granted no longer holds a receipt.
                    product.receipt = null;
                }
            }

            public T GetExtension<T>()
            {
                if (this is T)
                {
                    return (T)(object)this;
                }
                return default(T);
            }

            // The store sells consumables only, and consumables are never restored.
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}
