// Stand-in for the Unity IAP billing service (UnityEngine.Purchasing): a store with a catalogue that
// the host sets. Purchases and restores are declined unless a test approves them.
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// What the store reports back to the game. Calls come at once, inside the store call.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized();
        void OnInitializeFailed(string reason);
        /// <summary>A paid purchase or a restored one; the product carries its receipt.</summary>
        void OnPurchased(Product product);
        void OnPurchaseFailed(Product product, string reason);
    }

    public static class Store
    {
        class CatalogueEntry
        {
            public decimal Price;
            public string CurrencyCode;
            public string PriceString;
        }

        // Plain statics with initializers: Engine.Reset re-runs them (no static readonly here).
        static Dictionary<string, CatalogueEntry> _catalogue = new Dictionary<string, CatalogueEntry>();
        static Dictionary<string, Product> _products = new Dictionary<string, Product>();
        static IStoreListener _listener = null;
        static bool _approveNextPurchase = false;
        static List<string> _approvedRestores = new List<string>();
        static int _orderCount = 0;

        /// <summary>
        /// What the store did, one line an event ("purchase ID: paid", "restore: nothing", ...).
        /// </summary>
        public static List<string> History = new List<string>();

        #region Host

        /// <summary>
        /// Host: puts a product on sale. Set before the game starts the store.
        /// The shown price defaults to "CODE price", e.g. "USD 0.99".
        /// </summary>
        public static void SetProduct(string productId, decimal price, string currencyCode, string priceString = null)
        {
            _catalogue[productId] = new CatalogueEntry
            {
                Price = price,
                CurrencyCode = currencyCode,
                PriceString = priceString ?? currencyCode + " " + price.ToString("0.##", CultureInfo.InvariantCulture)
            };
        }

        #endregion

        #region Tests only

        /// <summary>
        /// Tests only: the next Purchase is paid. Nothing else approves a purchase.
        /// </summary>
        public static void ApproveNextPurchase()
        {
            _approveNextPurchase = true;
        }

        /// <summary>
        /// Tests only: the next RestoreTransactions gives back this non-consumable product.
        /// </summary>
        public static void ApproveNextRestore(string productId)
        {
            _approvedRestores.Add(productId);
        }

        #endregion

        #region Game

        /// <summary>
        /// Reports ready when the catalogue has at least one of the products, else fails with
        /// "NoProductsAvailable" (the listener is not kept and the game may try again).
        /// Products missing from the catalogue are listed but not available to purchase.
        /// </summary>
        public static void Initialize(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            Dictionary<string, Product> products = new Dictionary<string, Product>();
            bool anyAvailable = false;
            foreach (ProductDefinition definition in definitions)
            {
                CatalogueEntry entry;
                if (_catalogue.TryGetValue(definition.id, out entry))
                {
                    products[definition.id] = new Product(definition,
                        new ProductMetadata(entry.PriceString, entry.Price, entry.CurrencyCode), true);
                    anyAvailable = true;
                }
                else
                {
                    products[definition.id] = new Product(definition, new ProductMetadata("", 0m, ""), false);
                }
            }

            if (!anyAvailable)
            {
                History.Add("initialize: failed, no products available");
                listener.OnInitializeFailed("NoProductsAvailable");
                return;
            }

            _products = products;
            _listener = listener;
            History.Add("initialize: ready");
            listener.OnInitialized();
        }

        /// <summary>
        /// The product with that id, or null when the store is not ready or does not list it.
        /// </summary>
        public static Product GetProduct(string productId)
        {
            Product product;
            if (_listener == null || !_products.TryGetValue(productId, out product))
            {
                return null;
            }
            return product;
        }

        /// <summary>
        /// Paid only when a test approved it; otherwise the listener hears "PaymentDeclined".
        /// </summary>
        public static void Purchase(string productId)
        {
            if (_listener == null)
            {
                History.Add("purchase " + productId + ": store not ready");
                return;
            }

            Product product = GetProduct(productId);
            if (product == null || !product.availableToPurchase)
            {
                History.Add("purchase " + productId + ": unavailable");
                _listener.OnPurchaseFailed(product, "ProductUnavailable");
                return;
            }

            bool paid = _approveNextPurchase;
            _approveNextPurchase = false;
            if (!paid)
            {
                History.Add("purchase " + productId + ": declined");
                _listener.OnPurchaseFailed(product, "PaymentDeclined");
                return;
            }

            History.Add("purchase " + productId + ": paid");
            _listener.OnPurchased(product.WithReceipt(MakeReceipt(productId)));
        }

        /// <summary>
        /// Gives back the non-consumable products a test approved for restore, each through
        /// OnPurchased, then onDone(true when something was restored).
        /// </summary>
        public static void RestoreTransactions(System.Action<bool> onDone)
        {
            List<string> approved = _approvedRestores;
            _approvedRestores = new List<string>();
            if (_listener == null)
            {
                History.Add("restore: store not ready");
                if (onDone != null)
                {
                    onDone(false);
                }
                return;
            }

            bool restoredAny = false;
            foreach (string productId in approved)
            {
                Product product = GetProduct(productId);
                if (product == null || !product.availableToPurchase || product.definition.type != ProductType.NonConsumable)
                {
                    continue;
                }
                History.Add("restore " + productId + ": restored");
                restoredAny = true;
                _listener.OnPurchased(product.WithReceipt(MakeReceipt(productId)));
            }

            if (!restoredAny)
            {
                History.Add("restore: nothing to restore");
            }
            if (onDone != null)
            {
                onDone(restoredAny);
            }
        }

        #endregion

        /// <summary>
        /// A Google-Play-style receipt: JSON whose "Payload" is a JSON string holding the purchase
        /// data ("json") and its signature ("signature").
        /// </summary>
        static string MakeReceipt(string productId)
        {
            _orderCount++;
            string orderId = "GPA.0000-0000-0000-" + _orderCount.ToString("00000", CultureInfo.InvariantCulture);
            JObject purchaseData = new JObject
            {
                ["orderId"] = orderId,
                ["packageName"] = "com.standin.game",
                ["productId"] = productId,
                ["purchaseTime"] = System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = "token." + orderId
            };
            string json = purchaseData.ToString(Newtonsoft.Json.Formatting.None);
            string signature;
            using (SHA256 sha = SHA256.Create())
            {
                signature = System.Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(json)));
            }
            JObject payload = new JObject
            {
                ["json"] = json,
                ["signature"] = signature
            };
            JObject receipt = new JObject
            {
                ["Store"] = "GooglePlay",
                ["TransactionID"] = orderId,
                ["Payload"] = payload.ToString(Newtonsoft.Json.Formatting.None)
            };
            return receipt.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
