/*
 * Static event for special-offer purchase results; SendSpecialOfferPurchased calls each subscribed
 * handler and does nothing when none is subscribed.
 */
using System;
using LanneVik;

namespace Evrario.Market
{
    public static class SpecialOfferEvents
    {
        public static event Action<Product, ProductManager.PurchaseResult> SpecialOfferPurchased;

        public static void SendSpecialOfferPurchased(Product product, ProductManager.PurchaseResult result)
        {
            if (SpecialOfferPurchased != null)
            {
                SpecialOfferPurchased(product, result);
            }
        }
    }
}
