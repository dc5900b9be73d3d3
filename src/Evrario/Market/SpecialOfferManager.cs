/*
 * Loads offers from the specialoffers endpoint, from the disk cache first when one exists, each
 * answer replacing the whole list. TryShowSpecialOfferAtLocation takes the first offer in that
 * list that passes its checks.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils;
using LanneVik;

namespace Evrario.Market
{
    public class SpecialOfferManager : MonoSingleton<SpecialOfferManager>
    {
        private List<ProductSpecialOffer> m_offers = new List<ProductSpecialOffer>();

        protected override void Init()
        {
            MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = "specialoffers", cacheToDisk = true }, null, null, HandleOffers, HandleOffers, 0);
        }

        private void HandleOffers(ResponseObjectHandler handler)
        {
            m_offers = handler.GetHits<ProductSpecialOffer>("special_offer").Values.ToList();
        }

        // Shows the first offer for the location that is not used up, not cooling down (unless told to ignore
        // the cooldown) and not already owned. SpecialOfferPopup saves the shown counts and times.
        public bool TryShowSpecialOfferAtLocation(string location, bool ignoreCooldown)
        {
            // With no saved time the difference is the full epoch time, so any cooldown has
            // passed; this one timestamp serves every offer.
            long sinceLastOffer = Date.GetEpochTimeMills() - SaveDataManager.GetLong("last_offer_time", 0);
            foreach (ProductSpecialOffer offer in m_offers)
            {
                // Show counts are kept per offer objectID, so an offer with maxShows 3 is skipped
                // after its third showing.
                if (offer.location != location
                    || SaveDataManager.GetInt("repeat_shown_count", offer.objectID, 0) >= offer.maxShows
                    || (!ignoreCooldown && sinceLastOffer < offer.cooldownMinutes * 60000L)
                    || InventoryItemManager.Instance.HasPurchasedProduct(ProductManager.Instance.GetProductFromProductCode(offer.productCode)))
                {
                    continue;
                }
                PopupBase.ShowPopup<SpecialOfferPopup>(SpecialOfferPopup.PREFAB_NAME).Initialise(offer, null);
                return true;
            }
            return false;
        }
    }
}
