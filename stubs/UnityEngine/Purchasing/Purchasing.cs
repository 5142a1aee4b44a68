// Stand-in for Unity IAP: it initializes with the configured products and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Purchasing.Extension;

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return ids.GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        public bool hasReceipt { get; internal set; }
        public string receipt { get; internal set; }

        public override string ToString()
        {
            return definition.id;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>
    /// Has no GetExtension here, unlike Unity's, so no store extension can be fetched.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            // A new module every call in this stub; Unity hands back one shared instance.
            return new StandardPurchasingModule();
        }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public class ConfigurationBuilder
    {
        /// <summary>
        /// The modules are ignored; Unity configures its stores from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// storeIDs is dropped: products keep only their general id, where Unity maps
        /// store-specific ids.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Answers OnInitialized on a later frame with the builder's products.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition));
            }
            StoreController controller = new StoreController(listener, new ProductCollection(products));
            EngineLoop.Post(() => listener.OnInitialized(controller, controller));
        }
    }

    /// <summary>
    /// The store: a purchase fails as PaymentDeclined on a later frame. Only a test may set
    /// answersPaid, and then the purchase goes through ProcessPurchase with a receipt.
    /// </summary>
    internal class StoreController : IStoreController, IExtensionProvider
    {
        internal static bool answersPaid;

        readonly IStoreListener listener;

        static StoreController()
        {
            EngineLoop.OnReset += () => answersPaid = false;
        }

        internal StoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Store: purchase of " + product.definition.id + " asked");
            bool paid = answersPaid;
            EngineLoop.Post(() =>
            {
                if (!paid)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.hasReceipt = true;
                // Unity's unified receipt also carries a Payload; this one holds only the store
                // and a fresh transaction id.
                product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
                // The returned result is ignored, so Pending leaves nothing pending, unlike Unity,
                // which waits for ConfirmPendingPurchase.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
    }
}
