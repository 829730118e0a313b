// Stand-in for Unity IAP: a local store that declines payments unless a test sets ApprovePurchases.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        internal ProductDefinition(string _id, ProductType _type) { id = _id; type = _type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        internal ProductMetadata(string _price) { localizedPriceString = _price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool hasReceipt { get; internal set; }
        /// <summary>
        /// Every product gets the same fixed price string in this stub. Unity IAP fills the
        /// metadata with the store's localized price for each product.
        /// </summary>
        internal Product(ProductDefinition _definition) { definition = _definition; metadata = new ProductMetadata("0.99 $"); }
    }

    public class ProductCollection
    {
        internal readonly Dictionary<string, Product> by_id = new Dictionary<string, Product>();
        public Product WithID(string id) { Product p; return id != null && by_id.TryGetValue(id, out p) ? p : null; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product _product) { purchasedProduct = _product; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        // Only a test's own call may set this; Host.Resetting puts it back to false.
        public static bool ApprovePurchases;

        static UnityPurchasing() { Host.Resetting += () => ApprovePurchases = false; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener);
            foreach (var d in builder.definitions) controller.products.by_id[d.id] = new Product(d);
            Host.Later(0f, () => listener.OnInitialized(controller, controller));
        }

        private class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public StoreController(IStoreListener _listener) { listener = _listener; products = new ProductCollection(); }

            public void InitiatePurchase(string productId)
            {
                Host.Later(0f, () =>
                {
                    Product p = products.WithID(productId);
                    if (p == null) listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                    else if (!ApprovePurchases) listener.OnPurchaseFailed(p, PurchaseFailureReason.PaymentDeclined);
                    else { p.hasReceipt = true; listener.ProcessPurchase(new PurchaseEventArgs(p)); }
                });
            }
        }
    }
}
