// Stand-in for Unity IAP's store (UnityEngine.Purchasing): there is no store here; every purchase answers unpaid.
// Store.Paid is false and only tests may set it (a paid test); the game never does.
namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, Unknown }

    public class Product
    {
        public string id;
    }

    public static class Store
    {
        public static bool Paid;

        // Calls back at once: onPaid(product) when Paid, otherwise onFailed(product, PurchasingUnavailable).
        public static void Purchase(string productId, System.Action<Product> onPaid, System.Action<Product, PurchaseFailureReason> onFailed)
        {
            var product = new Product { id = productId };
            if (Paid) { if (onPaid != null) onPaid(product); }
            else if (onFailed != null) onFailed(product, PurchaseFailureReason.PurchasingUnavailable);
        }
    }
}
