// Stand-in for Unity IAP (UnityEngine.Purchasing): the builder of the product list, the store's
// initialisation, product metadata, purchases and the restore extension. There is no store here.
// The store knows a product's price only when the host or a test gives one (StoreStandIn.SetPrice);
// a product without a price is not available, and with no available product initialisation fails.
// A purchase the game starts stays pending and unpaid: nothing is granted unless a test itself
// calls StoreStandIn.PayPending(), which hands the purchase to the game's listener as paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ExistingPurchasePending, ProductUnavailable }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, decimal price) { localizedPriceString = priceString; localizedPrice = price; }

        public string localizedPriceString { get; }
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = available;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products) { this.products = products; }

        /// <summary>The product with this id, or null when the game never listed it.</summary>
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);

        public Product[] all => products.ToArray();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>Sends every owned non-consumable to the listener again, then reports.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>Asks the store for the listed products; the listener hears the answer at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.products.Select(d => StoreStandIn.MakeProduct(d)).ToList();
            if (!products.Any(p => p.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StoreStandIn.Store(listener, new ProductCollection(products));
            StoreStandIn.current = store;
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store's side, driven by the host or a test: prices, and paying a pending purchase.</summary>
    public static class StoreStandIn
    {
        static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
        static readonly HashSet<string> owned = new HashSet<string>();
        internal static Store current;

        static StoreStandIn()
        {
            EngineLoop.Cleared += () => { prices.Clear(); owned.Clear(); current = null; };
        }

        /// <summary>The store's price of a product (in euros, shown the way a German store shows it).</summary>
        public static void SetPrice(string id, decimal price) => prices[id] = price;

        /// <summary>The purchase waiting for payment, or null.</summary>
        public static Product Pending => current?.pending;

        /// <summary>The player pays the pending purchase: the game's listener processes it.</summary>
        public static void PayPending()
        {
            Store store = current;
            Product product = store?.pending;
            if (product == null) throw new InvalidOperationException("No purchase is pending.");
            store.pending = null;
            if (product.definition.type == ProductType.NonConsumable) owned.Add(product.definition.id);
            store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal static Product MakeProduct(ProductDefinition d)
        {
            bool priced = prices.TryGetValue(d.id, out decimal price);
            string text = priced ? price.ToString("N2", CultureInfo.GetCultureInfo("de-DE")) + " €" : string.Empty;
            return new Product(d, new ProductMetadata(text, price), priced);
        }

        internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal readonly IStoreListener listener;
            internal Product pending;

            internal Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(Product product)
            {
                if (pending != null)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                else if (product == null || !product.availableToPurchase)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else
                    pending = product;
            }

            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;

            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (Product p in products.all.Where(p => owned.Contains(p.definition.id)))
                    listener.ProcessPurchase(new PurchaseEventArgs(p));
                callback(true);
            }
        }
    }
}
