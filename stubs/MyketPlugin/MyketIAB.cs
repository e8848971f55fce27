// Stand-in for the Myket billing plugin (MyketPlugin): purchases stay unpaid; only a test's own MarkPaidForTest call pays one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyketPlugin
{
    public class MyketPurchase
    {
        public string ProductId { get; set; }
    }

    public static class IABEventManager
    {
        public static event Action<MyketPurchase> purchaseSucceededEvent;
        public static event Action<MyketPurchase> consumePurchaseSucceededEvent;

        internal static void PurchaseSucceeded(MyketPurchase p) => purchaseSucceededEvent?.Invoke(p);
        internal static void ConsumeSucceeded(MyketPurchase p) => consumePurchaseSucceededEvent?.Invoke(p);
    }

    public static class MyketIAB
    {
        static readonly HashSet<string> pending = new HashSet<string>();
        static readonly HashSet<string> paid = new HashSet<string>();

        public static void init(string key) => Debug.Log("Myket: init");
        public static void enableLogging(bool enable) => Debug.Log("Myket: logging " + enable);
        public static void queryInventory(string[] skus) => Debug.Log("Myket: query inventory " + string.Join(",", skus));
        public static void querySkuDetails(string[] skus) => Debug.Log("Myket: query sku details " + string.Join(",", skus));
        public static void unbindService() => Debug.Log("Myket: unbind service");

        // The purchase waits for payment, which never comes by itself; the host's output shows it, as a player sees the payment page.
        public static void purchaseProduct(string productId)
        {
            pending.Add(productId);
            Console.WriteLine("Purchase: " + productId + ", waiting for payment");
        }

        public static void consumeProduct(string productId)
        {
            if (!paid.Remove(productId)) { Debug.Log("Myket: nothing paid to consume for " + productId); return; }
            Debug.Log("Myket: consumed " + productId);
            IABEventManager.ConsumeSucceeded(new MyketPurchase { ProductId = productId });
        }

        // For a test's own call only: pays a pending purchase and raises purchaseSucceededEvent. False if none is pending.
        public static bool MarkPaidForTest(string productId)
        {
            if (!pending.Remove(productId)) return false;
            paid.Add(productId);
            Debug.Log("Myket: " + productId + " paid");
            IABEventManager.PurchaseSucceeded(new MyketPurchase { ProductId = productId });
            return true;
        }
    }
}
