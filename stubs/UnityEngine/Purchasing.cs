// Stand-in for Unity IAP (UnityEngine.Purchasing): plain, no store is reached. UnityPurchasing.Initialize
// initializes at once with the products the configuration asks for, each on sale at one price (0.99
// USD); the store declines every purchase unless a test's own code sets Billing.paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public class ProductDefinition
    {
        public string id { get; set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; set; }
        public string localizedPriceString { get; set; }
        public string isoCurrencyCode { get; set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; set; }
        public ProductMetadata metadata { get; set; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; set; }
    }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        /// <summary>
        /// Both modules are ignored and every builder acts the same, unlike Unity IAP, where the
        /// module picks and configures the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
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

    /// <summary>The stand-in's billing answer, which only a test's own code sets: false declines every purchase.</summary>
    public static class Billing
    {
        public static bool paid;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.productIds.ConvertAll(id => new Product
            {
                definition = new ProductDefinition { id = id },
                metadata = new ProductMetadata { localizedPrice = 0.99m, localizedPriceString = "0.99 USD", isoCurrencyCode = "USD" }
            });
            // OnInitialized runs before Initialize returns, and OnInitializeFailed is never
            // called. In Unity IAP the store answers later and can report failure.
            listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), new ExtensionProvider());
        }

        class ExtensionProvider : IExtensionProvider { }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; }

            /// <summary>Answers at once: processed when paid, otherwise failed.</summary>
            public void InitiatePurchase(Product product)
            {
                Debug.Log("[billing] " + product.definition.id + (Billing.paid ? " paid" : " declined"));
                if (Billing.paid)
                {
                    // The PurchaseProcessingResult that ProcessPurchase returns is ignored. Unity
                    // IAP keeps a purchase that was answered Pending open and delivers it again
                    // until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
