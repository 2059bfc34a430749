namespace UnityMyIAP
{
    /// <summary>
    /// Everything the store sells: the gem packs in shop order (ShopController casts the button
    /// index to ConsumableProduct) and No Ads.
    /// </summary>
    public static class IAPShoppingCart
    {
        const string PRODUCT_ID_PREFIX = "com.example.blockbreaker.";

        public enum ConsumableProduct
        {
            Diamond_100 = 0,
            Diamond_550 = 1,
            Diamond_1200 = 2,
            Diamond_2500 = 3,
            Diamond_6500 = 4,
            Diamond_14000 = 5
        }

        public enum NonConsumableProduct
        {
            No_Ads = 0
        }

        /// <summary>
        /// Store product id of a gem pack, e.g. "com.example.blockbreaker.diamond_100".
        /// </summary>
        public static string GetProductId(ConsumableProduct product)
        {
            return PRODUCT_ID_PREFIX + product.ToString().ToLowerInvariant();
        }

        public static string GetProductId(NonConsumableProduct product)
        {
            return PRODUCT_ID_PREFIX + product.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Gems a pack gives: the number in its name.
        /// </summary>
        public static int GetDiamondCount(ConsumableProduct product)
        {
            switch (product)
            {
                case ConsumableProduct.Diamond_100: return 100;
                case ConsumableProduct.Diamond_550: return 550;
                case ConsumableProduct.Diamond_1200: return 1200;
                case ConsumableProduct.Diamond_2500: return 2500;
                case ConsumableProduct.Diamond_6500: return 6500;
                case ConsumableProduct.Diamond_14000: return 14000;
                default: return 0;
            }
        }
    }
}
