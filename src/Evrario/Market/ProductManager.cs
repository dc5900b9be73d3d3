/*
 * Init queues the market request with HandleMarket as both the cache and the live handler, so it
 * can run twice, first on cached data. HandleMarket hands the catalog to InventoryItemManager,
 * keeps the shop products, grants the starter pack once per save data, then raises
 * ProductsFetched. Shop lookups are linear scans that return null on no match. The subscription
 * and no-ads answers need both SetProducts and the game settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Events;
using Core.Utils;
using Evrario.Utils;
using LanneVik;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Evrario.Market
{
    // Fetches the market (items, rarities, shop products, a new player's starting balances, items and name) and
    // sells through the store, which answers every purchase unpaid.
    public class ProductManager : MonoSingleton<ProductManager>
    {
        public enum PurchaseResult
        {
            SUCCESS,
            FAILED,
        }

        /// <summary>
        /// Read from the market response's helper object by HandleMarket.
        /// </summary>
        private class Starter
        {
            public Dictionary<string, int> startingBalances;
            public string[] startingItems;
        }

        private Products m_products;
        private List<Product> m_shopProducts = new List<Product>();

        protected override void Init()
        {
            MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = "market", cacheToDisk = true }, null, null, HandleMarket, HandleMarket, 0);
        }

        public void SetProducts(Products products)
        {
            m_products = products;
        }

        private void HandleMarket(ResponseObjectHandler handler)
        {
            InventoryItemManager items = InventoryItemManager.Instance;
            items.SetCatalog(handler.GetHits<InventoryItem>("inventory_item").Values.ToList(), handler.GetHits<ItemRarity>("item_rarity"));
            m_shopProducts = handler.GetHits<Product>("product").Values.ToList();
            Debug.Log("[Market] " + items.GetInventoryItemsByCategory("word_packs").Count + " word packs, " + m_shopProducts.Count + " products parsed");
            // The flag is set before anything is granted, so a second run of this handler, after
            // the cached one, grants nothing again.
            if (!SaveDataManager.GetBool(EvrarioSaveDataManager.STARTER_GIVEN, false))
            {
                SaveDataManager.SetBool(EvrarioSaveDataManager.STARTER_GIVEN, true);
                SaveDataManager.SetString("PLAYER_NAME", Core.Localisation.TextManager.Get("HomeScreen.DefaultName"));
                Starter starter = handler.GetHelperObject<Starter>();
                // Each grant goes through MutationHistoryManager, which saves and raises a
                // currency update per entry.
                foreach (KeyValuePair<string, int> balance in starter.startingBalances)
                {
                    MutationHistoryManager.Instance.DoBankTransaction(balance.Key, balance.Value, "starting_balance");
                }
                foreach (string code in starter.startingItems)
                {
                    MutationHistoryManager.Instance.DoInventoryTransaction(code, 1);
                    InventoryItem item = items.GetInventoryItem(code);
                    InventoryItemThemeManager themes = InventoryItemThemeManager.Instance;
                    // A code missing from the catalog gives a null item, and
                    // GetItemInformation(null) returns null, so it is granted but not equipped. An
                    // item with a theme is equipped only when nothing in its category is, so the
                    // first one listed per category wins.
                    if (themes.GetItemInformation(item) != null && !themes.IsDataForCategory(item))
                    {
                        themes.EquipItem(item);
                    }
                }
            }
            MarketEvents.SendProductsFetched();
        }

        public List<Product> GetAllShopProducts(string category)
        {
            return m_shopProducts.FindAll(product => product.category == category);
        }

        public Product GetProductWithClientID(string clientID)
        {
            return m_shopProducts.Find(product => product.clientID == clientID);
        }

        public Product GetProductFromProductCode(string productCode)
        {
            return m_shopProducts.Find(product => product.productCode == productCode);
        }

        // The product ids come from the game settings, so there are none before the settings are in.
        private bool HasProductIDs()
        {
            return m_products != null && MonoSingleton<GameSettingsManager>.Instance.GetGameSettings() != null;
        }

        public string GetSubscriptionProductID()
        {
            return HasProductIDs() ? m_products.GetSubscriptionProductID() : null;
        }

        public Product GetSubscriptionProduct()
        {
            return GetProductWithClientID(GetSubscriptionProductID());
        }

        public bool HasPurchasedSubscription()
        {
            // HasPurchasedProduct returns false for a null product, so this stays false while the
            // subscription product is not found.
            return InventoryItemManager.Instance.HasPurchasedProduct(GetSubscriptionProduct());
        }

        public bool HasPurchasedNoAds()
        {
            InventoryItemManager items = InventoryItemManager.Instance;
            return HasProductIDs() && items.GetPlayerOwnsInventoryItem(items.GetInventoryItemWithClientID(m_products.GetNoAdsProduct()));
        }

        public void BuyProduct(string productID, Action<Product, PurchaseResult> callback)
        {
            // productID may be a client ID or a store product code, and client IDs are tried
            // first. An id matching neither is passed to the store unchanged, and the callback
            // then gets a null product.
            Product product = GetProductWithClientID(productID) ?? GetProductFromProductCode(productID);
            // Whatever the store passes to this callback, it is reported as FAILED together with
            // the product found above.
            StoreController.InitiatePurchase(product != null ? product.productCode : productID, (storeID, reason) => callback(product, PurchaseResult.FAILED));
        }
    }
}
