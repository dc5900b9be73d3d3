/*
 * Store product data. extraData and inventoryItemCodes start as an empty object and an empty
 * array, so a product built without them still gives non-null values.
 */
namespace LanneVik
{
    public class Product
    {
        public string clientID;
        public string productCode;
        public string category;
        public string productType;
        public string localizedPrice;
        public int order;
        public bool requiresStoreReceipt;
        public ExtraData extraData = new ExtraData();
        public string[] inventoryItemCodes = new string[0];

        /// <summary>
        /// Returns the field's array itself, so changes to it show in the product.
        /// </summary>
        public string[] GetInventoryItemCodes()
        {
            return inventoryItemCodes;
        }

        public class ExtraData
        {
            public int levelUnlockRequirement;
            public int rewardVideoRequirement;
        }
    }
}
