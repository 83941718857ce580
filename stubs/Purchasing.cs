// Stand-in for the app store API (UnityEngine.Purchasing): Initialize answers OnInitialized at once with a
// controller holding the configured products; a purchase answers unpaid (PaymentDeclined) unless a test's own
// UnityPurchasing.ApproveNextPurchase() call approved the next one; Apple's RestoreTransactions answers false.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        /// <summary>
        /// storeSpecificId is always the same as id here. Unity IAP allows a different identifier
        /// per store.
        /// </summary>
        public ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// A product is always available here. In Unity IAP this flag depends on what the store
        /// reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
        internal ProductCollection(IEnumerable<ProductDefinition> defs) { foreach (var d in defs) byId[d.id] = new Product(d); }
        public Product WithID(string id) => byId.TryGetValue(id, out var p) ? p : null;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IExtensionProvider { T GetExtension<T>(); }
    public interface IAppleExtensions { void RestoreTransactions(Action<bool> callback); }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        static bool approved;
        static UnityPurchasing() { Simulation.OnReset += () => approved = false; }

        /// <summary>Test hook: the next InitiatePurchase is paid (one-shot).</summary>
        internal static void ApproveNextPurchase() => approved = true;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                bool paid = approved;
                approved = false;
                Debug.Log("Store: purchase of " + product.definition.id + (paid ? " paid" : " declined (unpaid)"));
                // The PurchaseProcessingResult that ProcessPurchase returns is discarded. Unity
                // IAP keeps a Pending purchase and delivers it again until it is confirmed, so
                // that retry never happens here.
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() => this is T t ? t : default;
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
