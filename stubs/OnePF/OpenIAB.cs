// Stand-in for the OnePF OpenIAB billing plugin: purchases fail unpaid unless a test pays for the next one; events are raised synchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using OnePF;

namespace OnePF
{
    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        internal Purchase(string sku, string developerPayload, string originalJson, string signature)
        {
            Sku = sku;
            DeveloperPayload = developerPayload;
            OriginalJson = originalJson;
            Signature = signature;
        }

        public string Sku { get; private set; }
        public string DeveloperPayload { get; private set; }
        public string OriginalJson { get; private set; }
        public string Signature { get; private set; }

        public override string ToString()
        {
            return OriginalJson;
        }
    }

    public class Inventory
    {
        private readonly List<Purchase> _purchases;

        internal Inventory(IEnumerable<Purchase> purchases)
        {
            _purchases = purchases.ToList();
        }

        public List<Purchase> GetAllPurchases()
        {
            return new List<Purchase>(_purchases);
        }

        public override string ToString()
        {
            return "Inventory: " + _purchases.Count + " purchase(s)";
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIAB
    {
        private const int PurchaseFailed = 6;

        /// <summary>
        /// Test hook: when set, the next purchaseProduct is paid (purchaseSucceededEvent) and the flag
        /// clears; otherwise every purchase fails unpaid.
        /// </summary>
        public static bool PayNextPurchase;

        private static Options _options;
        private static readonly Dictionary<(string Store, string Sku), string> StoreSkus = new Dictionary<(string, string), string>();
        private static readonly List<Purchase> Owned = new List<Purchase>();
        private static long _lastOrder;

        /// <summary>Binds the billing service; billing is supported when a store key is given.</summary>
        public static void init(Options options)
        {
            if (options == null || options.storeKeys == null || options.storeKeys.Count == 0)
            {
                OpenIABEventManager.RaiseBillingNotSupported("no store public key given");
                return;
            }
            _options = options;
            OpenIABEventManager.RaiseBillingSupported();
        }

        public static void unbindService()
        {
            _options = null;
        }

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            StoreSkus[(storeName, sku)] = storeSku;
        }

        /// <summary>The bought and not yet consumed purchases.</summary>
        public static void queryInventory()
        {
            if (_options == null)
                OpenIABEventManager.RaiseQueryInventoryFailed("billing service is not bound");
            else
                OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(Owned));
        }

        public static void purchaseProduct(string sku, string developerPayload = "")
        {
            if (_options == null)
            {
                OpenIABEventManager.RaisePurchaseFailed(PurchaseFailed, "billing service is not bound");
                return;
            }
            string storeSku;
            // The SKU is looked up only under the Google Play store name, whatever the platform,
            // whereas OpenIAB uses the mapping of the store it is bound to; a SKU mapped only for
            // OpenIAB_iOS.STORE therefore fails here as unknown.
            if (!StoreSkus.TryGetValue((OpenIAB_Android.STORE_GOOGLE, sku), out storeSku))
            {
                OpenIABEventManager.RaisePurchaseFailed(PurchaseFailed, "unknown sku " + sku);
                return;
            }
            if (!PayNextPurchase)
            {
                OpenIABEventManager.RaisePurchaseFailed(PurchaseFailed, "payment not completed for " + sku);
                return;
            }
            PayNextPurchase = false;

            var json = JsonSerializer.Serialize(new
            {
                orderId = "order-" + (++_lastOrder),
                productId = storeSku,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                developerPayload
            });
            // The signature is a Base64 SHA-256 hash of the JSON, not a store-issued RSA signature
            // as Google Play returns, so a check against the store public key in options.storeKeys
            // will not accept it.
            var signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(json)));
            var purchase = new Purchase(sku, developerPayload, json, signature);
            Owned.Add(purchase);
            OpenIABEventManager.RaisePurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (Owned.Remove(purchase))
                OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
            else
                OpenIABEventManager.RaiseConsumePurchaseFailed("item not owned: " + (purchase == null ? "null" : purchase.Sku));
        }
    }
}

public static class OpenIABEventManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<Inventory> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<Purchase> purchaseSucceededEvent;
    public static event Action<int, string> purchaseFailedEvent;
    public static event Action<Purchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void RaiseBillingNotSupported(string error) { billingNotSupportedEvent?.Invoke(error); }
    internal static void RaiseQueryInventorySucceeded(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
    internal static void RaiseQueryInventoryFailed(string error) { queryInventoryFailedEvent?.Invoke(error); }
    internal static void RaisePurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
    internal static void RaisePurchaseFailed(int errorCode, string error) { purchaseFailedEvent?.Invoke(errorCode, error); }
    internal static void RaiseConsumePurchaseSucceeded(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
    internal static void RaiseConsumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}
