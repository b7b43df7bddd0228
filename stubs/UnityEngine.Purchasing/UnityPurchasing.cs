// Stands in for Unity IAP (UnityEngine.Purchasing), a billing service: it initialises with the products it was given (fails as NoProductsAvailable with none, as Unity does) and answers every purchase unpaid.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension {
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface ITransactionHistoryExtensions : IStoreExtension {
        StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode();
        PurchaseFailureDescription GetLastPurchaseFailureDescription();
    }

    public enum StoreSpecificPurchaseErrorCode { Unknown }

    public class PurchaseFailureDescription {
        public PurchaseFailureDescription(string message) { this.message = message; }
        public string message { get; }
    }

    public interface IPurchasingModule {
    }

    public class StandardPurchasingModule : IPurchasingModule {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => _instance;
    }

    public class ConfigurationBuilder {
        internal readonly List<Product> products = new List<Product>();

        /// <summary>
        /// The modules passed in are ignored; Unity takes its store setup from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        /// <summary>
        /// Only the id is kept; Unity also records the product type and the per-store IDs.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            products.Add(new Product(id));
            return this;
        }
    }

    public enum ProductType { Consumable }

    public class IDs : IEnumerable {
        private readonly Dictionary<string, string> _idPerStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) {
            foreach (var store in stores) _idPerStore[store] = id;
        }

        public IEnumerator GetEnumerator() => _idPerStore.GetEnumerator();
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonApps"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    public static class UnityPurchasing {
        /// <summary>
        /// The listener's callbacks run synchronously inside Initialize; in Unity they arrive
        /// later, once the store has answered.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            if (builder.products.Count == 0) {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new Store(listener, new ProductCollection(builder.products.ToArray()));
            listener.OnInitialized(store, store);
        }
    }

    internal class Store : IStoreController, IExtensionProvider, ITransactionHistoryExtensions {
        private readonly IStoreListener _listener;
        private PurchaseFailureDescription _lastFailure;

        public Store(IStoreListener listener, ProductCollection products) {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId, string payload) {
            _lastFailure = new PurchaseFailureDescription("payment declined");
            _listener.OnPurchaseFailed(products.all.FirstOrDefault(p => p.definition.id == productId), PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// This only logs; in Unity it finishes the pending transaction with the store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) => Debug.Log("ConfirmPendingPurchase " + product.definition.id);

        public T GetExtension<T>() where T : IStoreExtension => this is T extension ? extension : default;

        /// <summary>
        /// This is always Unknown, whereas Unity reports the store's own code for the last failure.
        /// </summary>
        public StoreSpecificPurchaseErrorCode GetLastStoreSpecificPurchaseErrorCode() => StoreSpecificPurchaseErrorCode.Unknown;

        public PurchaseFailureDescription GetLastPurchaseFailureDescription() => _lastFailure;
    }

    public class ProductCollection {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }

    public class ProductDefinition {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata {
        /// <summary>
        /// The price text, a zero price and USD are fixed here; Unity fills these from the store's
        /// product data.
        /// </summary>
        public string localizedPriceString { get; } = "$0.00";
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; } = "USD";
    }

    public class Product {
        public Product(string id, string receipt = null) {
            definition = new ProductDefinition(id);
            this.receipt = receipt;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string receipt { get; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class PurchaseEventArgs {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }
}
