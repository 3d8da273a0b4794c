// Stand-in for Unity IAP (UnityEngine.Purchasing): the store of an Android phone (Google Play). Initialize answers next
// frame with the configured products the store lists (the catalog file's prices, in USD); a purchase answers next frame
// and is declined (PaymentDeclined) unless StandIn.Store.Paid, when ProcessPurchase gets a Google Play receipt.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    /// <summary>
    /// This interface is empty here, while Unity IAP's IExtensionProvider offers
    /// GetExtension&lt;T&gt;() for store-specific extensions.
    /// </summary>
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule, IExtensionProvider
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => s_Instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The modules are ignored here and the products always go to the one simulated store,
        /// while Unity IAP picks the store from the module.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] m_Products;
        internal ProductCollection(Product[] products) { m_Products = products; }
        public Product[] all => m_Products;
        public Product WithID(string id) => m_Products.FirstOrDefault(p => p.definition.id == id);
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
        void InitiatePurchase(string productId);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Dictionary<string, ProductCatalogItem> listed = ProductCatalog.LoadDefaultCatalog().allProducts.ToDictionary(p => p.id);
            ServiceLoop.Post(() =>
            {
                Product[] products = builder.products.Select(d =>
                {
                    listed.TryGetValue(d.id, out ProductCatalogItem item);
                    return new Product
                    {
                        definition = d,
                        availableToPurchase = item != null,
                        metadata = item == null ? new ProductMetadata { localizedPriceString = "", localizedTitle = "", localizedDescription = "", isoCurrencyCode = "" }
                            : new ProductMetadata { localizedPriceString = "$" + item.price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), localizedTitle = item.title, localizedDescription = item.description, isoCurrencyCode = "USD", localizedPrice = item.price },
                    };
                }).ToArray();
                if (!products.Any(p => p.availableToPurchase)) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(new Controller(listener, new ProductCollection(products)), StandardPurchasingModule.Instance());
            });
        }

        sealed class Controller : IStoreController
        {
            readonly IStoreListener m_Listener;
            Product m_Buying;

            public Controller(IStoreListener listener, ProductCollection products) { m_Listener = listener; this.products = products; }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (m_Buying != null) { Fail(product, PurchaseFailureReason.ExistingPurchasePending); return; }
                if (product == null || !product.availableToPurchase) { Fail(product, PurchaseFailureReason.ProductUnavailable); return; }
                m_Buying = product;
                ServiceLoop.Post(() =>
                {
                    m_Buying = null;
                    if (!Store.Paid) { Fail(product, PurchaseFailureReason.PaymentDeclined, now: true); return; }
                    string order = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20);
                    string json = JsonConvert.SerializeObject(new { orderId = order, packageName = Application.identifier, productId, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), purchaseState = 0, purchaseToken = Guid.NewGuid().ToString("N") });
                    product.transactionID = order;
                    // The signature is a fixed string, not one signed by Google Play, so a receipt
                    // check against the app's Google Play key does not accept it.
                    product.receipt = JsonConvert.SerializeObject(new { Store = "GooglePlay", TransactionID = order, Payload = JsonConvert.SerializeObject(new { json, signature = "stand-in" }) });
                    Debug.Log("[Store] purchased " + productId + " (" + product.metadata.localizedPriceString + ")");
                    // The returned result is ignored here. In Unity IAP, Pending keeps the
                    // purchase and delivers it again until ConfirmPendingPurchase is called, and
                    // this controller has no ConfirmPendingPurchase.
                    m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            void Fail(Product product, PurchaseFailureReason reason, bool now = false)
            {
                string id = product != null ? product.definition.id : "?";
                Action fail = () =>
                {
                    Debug.Log("[Store] purchase of " + id + " failed: " + reason + (reason == PurchaseFailureReason.PaymentDeclined ? " (unpaid)" : ""));
                    m_Listener.OnPurchaseFailed(product, reason);
                };
                if (now) fail();
                else ServiceLoop.Post(fail);
            }
        }
    }
}
