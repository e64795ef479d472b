// Stand-in for Unity IAP (UnityEngine.Purchasing): a store product, and the codeless IAPButton
// whose purchase events the scene wires to the game's handlers. The store answers unpaid: every
// purchase fails unless a test's own call has set IAPButton.TestPaid.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class IAPButton : MonoBehaviour
    {
        // For tests only: while true, purchases are paid. No start, setting or command sets it.
        public static bool TestPaid;

        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product> onPurchaseFailed = new UnityEvent<Product>();

        public void PurchaseProduct()
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            Debug.Log("IAP: purchase " + productId + (TestPaid ? " paid" : " failed: " + PurchaseFailureReason.PaymentDeclined));
            Dispatcher.Post(() => (TestPaid ? onPurchaseComplete : onPurchaseFailed).Invoke(product));
        }
    }
}
