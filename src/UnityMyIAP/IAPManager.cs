using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityMyIAP
{
    /// <summary>
    /// Starts the store once with every product of IAPShoppingCart and grants what is paid for.
    /// Nothing is granted for a declined purchase.
    /// </summary>
    public static class IAPManager
    {
        static bool _isStarting = false;
        static bool _isReady = false;
        static List<System.Action> _onReadyCallbacks = new List<System.Action>();

        #region Public Method

        /// <summary>
        /// Starts the store when not started yet; onReady (may be null) runs once it is ready, at
        /// once when it already is. A store that fails to start is tried again on the next call.
        /// </summary>
        public static void Init(System.Action onReady)
        {
            if (_isReady)
            {
                if (onReady != null)
                {
                    onReady();
                }
                return;
            }

            if (onReady != null)
            {
                _onReadyCallbacks.Add(onReady);
            }
            if (_isStarting)
            {
                return;
            }

            _isStarting = true;
            List<ProductDefinition> definitions = new List<ProductDefinition>();
            foreach (IAPShoppingCart.ConsumableProduct product in GetConsumableProducts())
            {
                definitions.Add(new ProductDefinition(IAPShoppingCart.GetProductId(product), ProductType.Consumable));
            }
            definitions.Add(new ProductDefinition(
                IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads), ProductType.NonConsumable));
            Store.Initialize(new StoreListener(), definitions);
        }

        /// <summary>
        /// The gem packs in ConsumableProduct order, then No Ads. Entries are null before the store
        /// is ready.
        /// </summary>
        public static Product[] GetTotalProducts()
        {
            List<Product> products = new List<Product>();
            foreach (IAPShoppingCart.ConsumableProduct product in GetConsumableProducts())
            {
                products.Add(Store.GetProduct(IAPShoppingCart.GetProductId(product)));
            }
            products.Add(Store.GetProduct(IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads)));
            return products.ToArray();
        }

        public static void PurchaseConsumableProduct(IAPShoppingCart.ConsumableProduct product)
        {
            Purchase(IAPShoppingCart.GetProductId(product));
        }

        public static void PurchaseNonConsumableProduct(IAPShoppingCart.NonConsumableProduct product)
        {
            Purchase(IAPShoppingCart.GetProductId(product));
        }

        /// <summary>
        /// Restored products take the purchases' path.
        /// </summary>
        public static void RestorePurchases()
        {
            if (!_isReady)
            {
                Debug.Log("-> IAP restore failed: store not ready");
                return;
            }

            Store.RestoreTransactions(isRestored => Debug.Log("-> IAP restore done: " + isRestored));
        }

        #endregion

        #region Private Method

        static IAPShoppingCart.ConsumableProduct[] GetConsumableProducts()
        {
            return (IAPShoppingCart.ConsumableProduct[])System.Enum.GetValues(typeof(IAPShoppingCart.ConsumableProduct));
        }

        static void Purchase(string productId)
        {
            if (!_isReady)
            {
                Debug.Log("-> IAP purchase failed: store not ready");
                return;
            }
            Store.Purchase(productId);
        }

        /// <summary>
        /// Grants a paid (or restored) product. Gems are added and saved; No Ads is saved, ads stop
        /// and the top page is refreshed.
        /// </summary>
        static void GrantProduct(Product product)
        {
            string productId = product.definition.id;

            if (productId == IAPShoppingCart.GetProductId(IAPShoppingCart.NonConsumableProduct.No_Ads))
            {
                SaveManager.PurchasedNoAds();
                SaveManager.Save();
                IronSourceManager.DisableAd();
                GameMediator.TopController.RefreshAll();
            }
            else
            {
                bool isKnown = false;
                foreach (IAPShoppingCart.ConsumableProduct pack in GetConsumableProducts())
                {
                    if (productId != IAPShoppingCart.GetProductId(pack))
                    {
                        continue;
                    }

                    SaveManager.AttachPlayerDiamond(IAPShoppingCart.GetDiamondCount(pack));
                    SaveManager.Save();
                    GameMediator.CommonController.RefreshPlayerAssets();
                    isKnown = true;
                    break;
                }
                if (!isKnown)
                {
                    Debug.Log("-> IAP unknown product: " + productId);
                    return;
                }
            }

            TenjinManager.SendEventPurchased(product);
        }

        #endregion

        /// <summary>
        /// The store's listener.
        /// </summary>
        class StoreListener : IStoreListener
        {
            public void OnInitialized()
            {
                _isStarting = false;
                _isReady = true;

                List<System.Action> callbacks = _onReadyCallbacks;
                _onReadyCallbacks = new List<System.Action>();
                foreach (System.Action callback in callbacks)
                {
                    callback();
                }
            }

            public void OnInitializeFailed(string reason)
            {
                // Dropped: whoever still waits calls Init again (the shop does on each opening).
                _isStarting = false;
                _onReadyCallbacks.Clear();
                Debug.Log("-> IAP init failed: " + reason);
            }

            public void OnPurchased(Product product)
            {
                Debug.Log("-> IAP purchased: " + product.definition.id);
                GrantProduct(product);
            }

            public void OnPurchaseFailed(Product product, string reason)
            {
                Debug.Log("-> IAP purchase failed: " + (product != null ? product.definition.id : "?") + " " + reason);
            }
        }
    }
}
