// Stand-in for Unity IAP's product types (UnityEngine.Purchasing: Product, ProductDefinition,
// ProductMetadata, ProductType); the billing service itself is Store.cs.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    /// <summary>
    /// What the game asks the store for: an id and whether it is used up when bought.
    /// </summary>
    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    /// <summary>
    /// Price as the store shows it, from the catalogue the host set.
    /// </summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }

        public ProductMetadata(string priceString, decimal price, string currencyCode)
        {
            localizedPriceString = priceString;
            localizedPrice = price;
            isoCurrencyCode = currencyCode;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }

        /// <summary>
        /// False when the catalogue has no such product; it cannot be bought.
        /// </summary>
        public bool availableToPurchase { get; private set; }

        /// <summary>
        /// Set on the product handed to the listener after a paid purchase or a restore;
        /// null otherwise.
        /// </summary>
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }

        internal Product WithReceipt(string receipt)
        {
            Product paid = new Product(definition, metadata, availableToPurchase);
            paid.receipt = receipt;
            return paid;
        }
    }
}
