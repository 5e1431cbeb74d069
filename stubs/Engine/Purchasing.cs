// Stands in for Unity IAP (UnityEngine.Purchasing), the in-app store: only what StoreManager calls.
// No payment is ever taken here: every purchase answers unpaid through OnPurchaseFailed, and only a
// test's own call to StoreController.CompletePaidPurchaseForTest completes one.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class Product
    {
        public string id;
        public string localizedPriceString;
    }

    public interface IStoreListener
    {
        void OnInitialized(StoreController controller);
        void ProcessPurchase(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, IEnumerable<string> productIds)
        {
            listener.OnInitialized(new StoreController(listener, productIds));
        }
    }

    public class StoreController
    {
        private static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
        {
            { "noads", "$2.99" }, { "levelskip", "$0.99" }, { "tryagain100", "$1.99" }
        };

        private static StoreController current;
        private readonly IStoreListener listener;
        private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public StoreController(IStoreListener listener, IEnumerable<string> productIds)
        {
            this.listener = listener;
            foreach (var id in productIds)
            {
                products[id] = new Product { id = id, localizedPriceString = Prices[id] };
            }
            current = this;
        }

        public Product WithID(string id)
        {
            return products[id];
        }

        /// <summary>
        /// Nothing is paid here, so every purchase fails.
        /// </summary>
        public void InitiatePurchase(string id)
        {
            listener.OnPurchaseFailed(products[id], PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>
        /// TEST ONLY: completes a purchase of the product as paid, through the listener of the store
        /// opened last. The game never calls this; only a test does.
        /// </summary>
        public static void CompletePaidPurchaseForTest(string id)
        {
            current.listener.ProcessPurchase(current.products[id]);
        }
    }
}
