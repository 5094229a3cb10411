// Stand-in for Unity IAP (UnityEngine.Purchasing), with only the members the game calls. The store
// initialises with the products the builder adds and answers every purchase unpaid (OnPurchaseFailed),
// unless a test's own call makes it deliver one. Callbacks run on the next host frame.
// Tests: UnityPurchasing.DeliverOnce(productId), UnityPurchasing.Reset(); records
// UnityPurchasing.Requested (ids asked for), UnityPurchasing.Delivered (ids handed to ProcessPurchase),
// UnityPurchasing.Failed (ids answered with OnPurchaseFailed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Fakes Unity IAP: Initialize copies the builder's products into a store that reports itself
    /// initialised on the next host frame, and each purchase fails with PaymentDeclined unless a
    /// DeliverOnce entry for its id is used up, in which case ProcessPurchase gets a copy with a
    /// made-up receipt. Unlike Unity IAP, these enums hold only the values the game uses: no
    /// Pending result, no Subscription type and no initialisation failure reason, so
    /// OnInitializeFailed is never called.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>Store-specific ids of one product (collection initializer: { id, storeName }).</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Keeps only the GooglePlay id, else the plain id, whatever store runs; Unity IAP
            // keeps each store's id and uses the current store's.
            string specific = storeIDs.Where(k => k.Key == GooglePlay.Name).Select(k => k.Value).FirstOrDefault() ?? id;
            products.Add(new ProductDefinition { id = id, storeSpecificId = specific });
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        static readonly List<string> toDeliver = new List<string>();
        static int transactions;

        /// <summary>Test record: product ids whose purchase the game started.</summary>
        public static readonly List<string> Requested = new List<string>();
        /// <summary>Test record: product ids the store delivered to ProcessPurchase.</summary>
        public static readonly List<string> Delivered = new List<string>();
        /// <summary>Test record: product ids answered with OnPurchaseFailed.</summary>
        public static readonly List<string> Failed = new List<string>();
        /// <summary>Test control: the next purchase of <paramref name="productId"/> is delivered (once).</summary>
        public static void DeliverOnce(string productId) { toDeliver.Add(productId); }
        /// <summary>Test control: nothing to deliver, records cleared.</summary>
        public static void Reset() { toDeliver.Clear(); Requested.Clear(); Delivered.Clear(); Failed.Clear(); }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.products)
                store.products.all.Add(new Product { definition = d, availableToPurchase = true });
            Host.After(0f, () => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public Store(IStoreListener l) { listener = l; }

            public void InitiatePurchase(Product product)
            {
                string id = product.definition.id;
                Requested.Add(id);
                bool deliver = toDeliver.Remove(id);
                Host.After(0f, () =>
                {
                    if (!deliver) { Failed.Add(id); listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    Delivered.Add(id);
                    Product bought = new Product
                    {
                        definition = product.definition, availableToPurchase = true,
                        receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"test." + (++transactions) + "\",\"Payload\":\"\"}"
                    };
                    listener.ProcessPurchase(new PurchaseEventArgs(bought));
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            /// <summary>
            /// Restores nothing and always reports success; in Unity IAP, restored purchases also
            /// reach ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { Host.After(0f, () => callback(true)); }
        }
    }
}
