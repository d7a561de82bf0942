// Stand-in for Unity IAP: UnityPurchasing.Initialize answers OnInitialized at once with a store
// holding the builder's products (USD prices from the "_tierN" in the id: N - 0.01). A purchase is
// answered unpaid (OnPurchaseFailed, UserCancelled) unless a test set StoreStandIn.TestPaid; then
// ProcessPurchase gets the product with a UnifiedReceipt JSON whose Payload carries json and signature.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    /// <summary>Test hook: no start or setting sets TestPaid; only a test does. Cleared on Engine.OnReset.</summary>
    public static class StoreStandIn
    {
        public static bool TestPaid;

        static StoreStandIn() { Engine.OnReset += () => { TestPaid = false; }; }
    }

    /// <summary>
    /// Only Consumable exists here; Unity IAP also has NonConsumable and Subscription.
    /// </summary>
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { UserCancelled }
    /// <summary>
    /// Unity IAP also has Complete, and there a Pending result keeps the purchase open until
    /// ConfirmPendingPurchase; this store ignores what ProcessPurchase returns.
    /// </summary>
    public enum PurchaseProcessingResult { Pending }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> _byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                _byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _byStore.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    /// <summary>
    /// This listener has no OnInitializeFailed, unlike Unity IAP's, so initialization is never
    /// reported as failed.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) =>
            new ConfigurationBuilder();

        /// <summary>
        /// The type and storeIDs are dropped here; Unity IAP keeps them in the product definition
        /// as its type and store-specific id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id) { this.id = id; }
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
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// This is always true in this stub; in Unity IAP it depends on what the store reports for
        /// the product.
        /// </summary>
        public bool availableToPurchase => true;
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            decimal price = 0.99m;
            // The price comes from the id: "x_tier5" gives 4.99 and "$4.99". An id with no
            // "_tier", with tier 0, or with a suffix holding a sign or letters gives 0.99.
            int at = definition.id.LastIndexOf("_tier", StringComparison.Ordinal);
            if (at >= 0 && int.TryParse(definition.id.Substring(at + 5), NumberStyles.None, CultureInfo.InvariantCulture, out int tier) && tier > 0)
                price = tier - 0.01m;
            metadata = new ProductMetadata
            {
                localizedPrice = price,
                localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture),
                isoCurrencyCode = "USD",
                localizedTitle = definition.id,
                localizedDescription = definition.id,
            };
        }
    }

    public class ProductCollection
    {
        readonly List<Product> _products;

        internal ProductCollection(List<Product> products) { _products = products; }

        public Product WithID(string id) => _products.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandIn.Log("UnityPurchasing", "Initialize " + builder.Products.Count + " products");
            listener.OnInitialized(new Store(listener, builder.Products), new Extensions());
        }

        sealed class Extensions : IExtensionProvider { }

        sealed class Store : IStoreController
        {
            readonly IStoreListener _listener;
            int _orders;

            public ProductCollection products { get; }

            internal Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                _listener = listener;
                products = new ProductCollection(definitions.ConvertAll(d => new Product(d)));
            }

            public void InitiatePurchase(Product product)
            {
                bool paid = StoreStandIn.TestPaid;
                StandIn.Log("UnityPurchasing", "InitiatePurchase " + product.definition.id + (paid ? " paid" : " unpaid"));
                if (!paid)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                string order = "STANDIN." + (++_orders).ToString(CultureInfo.InvariantCulture);
                string purchase = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    ["orderId"] = order, ["productId"] = product.definition.id, ["purchaseState"] = 0,
                    ["purchaseToken"] = Guid.NewGuid().ToString("N"),
                }, JsonFields);
                UnityChannelPurchaseReceipt payload = new UnityChannelPurchaseReceipt { json = purchase, signature = "stand-in-signature" };
                UnifiedReceipt unified = new UnifiedReceipt
                {
                    Store = GooglePlay.Name, TransactionID = order,
                    Payload = JsonSerializer.Serialize(payload, JsonFields),
                };
                product.receipt = JsonSerializer.Serialize(unified, JsonFields);
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        static readonly JsonSerializerOptions JsonFields = new JsonSerializerOptions
        {
            IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>The receipt a purchased Product carries, as read with JsonUtility (public fields).</summary>
    [Serializable]
    public class UnifiedReceipt
    {
        public string Store;
        public string TransactionID;
        public string Payload;
    }

    /// <summary>The store's own receipt inside UnifiedReceipt.Payload: the purchase JSON and its signature.</summary>
    [Serializable]
    public class UnityChannelPurchaseReceipt
    {
        public string json;
        public string signature;
    }
}
