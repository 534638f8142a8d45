// Stand-in for Unity IAP (UnityEngine.Purchasing): IAPButton and Product. This is the billing
// service, and here nothing is ever paid: a tap buys nothing, and nothing in this stand-in ever
// raises IAPButton.onPurchaseComplete by itself. Only a test's own call
// (iapButton.onPurchaseComplete.Invoke(new Product("id"))) completes a purchase.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(string id = "") { this.id = id; }
        public string id { get; }
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
    }
}
