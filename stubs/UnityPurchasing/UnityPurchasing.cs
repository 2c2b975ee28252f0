// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that declines every payment unless a test's own code sets StoreStandIn.Paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    // Paid can be set only by a test's own call (no setting or command sets it). Owned keeps the receipts of
    // bought non-consumables by product id, which the store hands back on every Initialize.
    public static class StoreStandIn
    {
        public static bool Paid;
        public static readonly Dictionary<string, string> Owned = new Dictionary<string, string>();
    }

    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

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

    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The price string stays empty in this stub. Unity IAP fills it from the store's product
        /// data when it initializes.
        /// </summary>
        public string localizedPriceString = "";
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); availableToPurchase = true; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(Product[] products) { this.products = products; }
        public Product[] all { get { return products; } }
        public Product WithID(string id) { return products.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored and each call returns a new empty builder. Unity IAP uses the
        /// module to choose and set up the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                Debug.Log("Purchasing: initialize failed: no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = builder.definitions.Select(d => new Product(d)).ToArray();
            foreach (var p in products)
            {
                string r;
                if (StoreStandIn.Owned.TryGetValue(p.definition.id, out r)) { p.receipt = r; p.transactionID = TransactionOf(r); }
            }
            var store = new StoreController(listener, new ProductCollection(products));
            Debug.Log("Purchasing: initialized with " + products.Length + " products");
            // The listener is called back before `Initialize` returns, with no store contact.
            // Unity IAP reports initialization later, asynchronously.
            listener.OnInitialized(store, store);
        }

        internal static string TransactionOf(string receipt)
        {
            using (var doc = JsonDocument.Parse(receipt)) return doc.RootElement.GetProperty("TransactionID").GetString();
        }
    }

    class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly IStoreListener listener;

        internal StoreController(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

        public ProductCollection products { get; private set; }

        public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }

        /// <summary>
        /// The callback gets true at once and no `ProcessPurchase` is replayed. On iOS, Unity IAP
        /// sends each restored purchase through `ProcessPurchase` before calling back.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }

        public void InitiatePurchase(Product product)
        {
            if (product == null) return;
            string id = product.definition.id;
            if (!StoreStandIn.Paid)
            {
                Debug.Log("Purchasing: " + id + " declined (unpaid)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            // An owned non-consumable comes back with its old receipt, as Google Play does.
            if (!(product.definition.type == ProductType.NonConsumable && product.hasReceipt))
            {
                product.transactionID = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20);
                product.receipt = Receipt(product);
                if (product.definition.type == ProductType.NonConsumable) StoreStandIn.Owned[id] = product.receipt;
            }
            Debug.Log("Purchasing: " + id + " paid, transaction " + product.transactionID);
            var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Complete && product.definition.type == ProductType.Consumable) product.receipt = null;
        }

        // The store's receipt: {"Store","TransactionID","Payload"}, Payload being the JSON text {"json": purchase JSON text, "signature"}.
        static string Receipt(Product product)
        {
            string purchase = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", product.transactionID }, { "packageName", Application.identifier ?? "" }, { "productId", product.definition.id },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 }, { "purchaseToken", Guid.NewGuid().ToString("N") },
            }, plain);
            // The signature is a base64 SHA-256 hash of the purchase text. Google Play's signature
            // is made with the developer's RSA key instead, so this one can only be checked as a
            // hash.
            string signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(purchase)));
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", purchase }, { "signature", signature } }, plain);
            return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", product.transactionID }, { "Payload", payload } }, plain);
        }
    }
}
