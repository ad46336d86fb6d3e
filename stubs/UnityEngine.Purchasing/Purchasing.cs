// Stand-in for the Unity engine's in-app billing (UnityEngine.Purchasing): a plain store that knows the catalog in Catalog.cs and answers every purchase unpaid, unless a test's own call sets StoreTestHooks.PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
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

    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IAppleConfiguration : IStoreConfiguration { bool canMakePayments { get; } }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    /// <summary>Set only by a test's own call: the next purchase is paid, then it resets.</summary>
    public static class StoreTestHooks
    {
        public static bool PayNextPurchase;
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal price)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            localizedPrice = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(Product[] products) { this.products = products; }

        public Product[] all { get { return products; } }


        public Product WithStoreSpecificID(string id)
        {
            return products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule module = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return module; }
    }

    public class ConfigurationBuilder
    {
        /// <summary>The store's settings: the phone can pay, and the key is kept.</summary>
        class StoreConfiguration : IAppleConfiguration, IGooglePlayConfiguration
        {
            public string publicKey;
            /// <summary>
            /// This is always true here, whereas Unity IAP reports whether the device allows
            /// payments.
            /// </summary>
            public bool canMakePayments { get { return true; } }
            public void SetPublicKey(string key) { publicKey = key; }
        }

        readonly StoreConfiguration configuration = new StoreConfiguration();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Both module arguments are ignored, and every builder configures this one plain
            // store.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(IStoreConfiguration)configuration;
        }
    }

    public static class UnityPurchasing
    {
        class Extensions : IExtensionProvider, IAppleExtensions
        {
            public T GetExtension<T>() where T : IStoreExtension
            {
                // Any extension other than IAppleExtensions gives null here, whereas Unity IAP
                // hands out the extensions of the stores it supports.
                return this is T ? (T)(IStoreExtension)this : default(T);
            }
        }

        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;

            public Controller(IStoreListener listener, ProductCollection collection)
            {
                this.listener = listener;
                this.collection = collection;
            }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product)
            {
                if (product == null)
                {
                    StandIn.Report.Service("store", "purchase of no product refused");
                    return;
                }
                string id = product.definition.id;
                if (!product.availableToPurchase)
                {
                    StandIn.Report.Service("store", "purchase " + id + ": unavailable");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!StoreTestHooks.PayNextPurchase)
                {
                    StandIn.Report.Service("store", "purchase " + id + ": unpaid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                StoreTestHooks.PayNextPurchase = false;
                product.transactionID = Guid.NewGuid().ToString();
                // Unity IAP's unified receipt carries Store, TransactionID and Payload; this one
                // has ProductId in place of Payload.
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"ProductId\":\"" + id + "\"}";
                StandIn.Report.Service("store", "purchase " + id + ": paid");
                // The returned result is ignored, so Pending has no effect here. In Unity IAP a
                // pending purchase stays open and is delivered again until ConfirmPendingPurchase
                // is called.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        /// <summary>
        /// Answers the listener at once with the products the builder was given; those missing
        /// from the catalog are listed but not available to purchase.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // The listener is answered before Initialize returns, whereas in Unity IAP the answer
            // comes later, once the store replies.
            StandIn.Report.Service("store", "initialize " + string.Join(", ", builder.products.Select(p => p.id)));
            Product[] products = builder.products.Select(d =>
            {
                Catalog.Entry e;
                return Catalog.Products.TryGetValue(d.id, out e)
                    ? new Product(d, new ProductMetadata(Catalog.PriceString(e.price), e.title, e.description, Catalog.Currency, e.price), true)
                    : new Product(d, new ProductMetadata(string.Empty, string.Empty, string.Empty, string.Empty, 0m), false);
            }).ToArray();
            if (!products.Any(p => p.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new Controller(listener, new ProductCollection(products)), new Extensions());
        }
    }
}
