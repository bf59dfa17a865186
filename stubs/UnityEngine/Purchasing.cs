// Stand-in for Unity IAP (UnityEngine.Purchasing): plain, no store is reached. Every product asked
// for is on sale at one price, and billing declines every purchase unless a test sets Billing.paid.
using System;

namespace UnityEngine.Purchasing
{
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

    public enum PurchaseFailureReason { PaymentDeclined }

    public static class Billing
    {
        /// <summary>The billing answer: false (the default) declines every purchase.</summary>
        public static bool paid;
        public static decimal price = 0.99m;
        public static string isoCurrencyCode = "USD";

        public static Product GetProduct(string productId)
        {
            return new Product
            {
                definition = new ProductDefinition { id = productId },
                metadata = new ProductMetadata { localizedPrice = price, localizedPriceString = price + " " + isoCurrencyCode, isoCurrencyCode = isoCurrencyCode }
            };
        }

        /// <summary>Answers at once: purchased when paid, otherwise failed.</summary>
        public static void InitiatePurchase(Product product, Action<PurchaseEventArgs> purchased, Action<Product, PurchaseFailureReason> failed)
        {
            Debug.Log("[billing] " + product.definition.id + (paid ? " paid" : " declined"));
            if (paid)
            {
                purchased(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                failed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
