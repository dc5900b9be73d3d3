/*
 * Resolves store product IDs and VIP status from game settings fetched anew on every call, so
 * changed settings apply without caching. The overrides supply the base Products class, while the
 * static helpers serve callers such as the subscription manager, which gates VIP rewards on
 * HasSubscriptionProduct.
 */
using DrawItServerObject;
using LanneVik;
using Evrario.Market;
using UnityEngine.Purchasing;

public class DrawItProducts : Products
{
    public override string GetNoAdsProduct ()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.noAdsClientID;
    }

    //Subscription Product for the client
    public override string GetSubscriptionProductID()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.subscriptionSettings.productID;
    }
    //Subscription MONTHLY Product ID 
    public static string GetSubscriptionMonthlyProductID()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.drawItSubscriptionSettings.productIDMonthly;
    }

    public static bool HasSubscriptionProduct()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // VIP status means owning the inventory item named in the subscription settings; an
        // unknown item ID counts as not subscribed.
        InventoryItem adTokenInvItem = InventoryItemManager.Instance.GetInventoryItemWithClientID(settings.drawItSubscriptionSettings.vipInvItemClientID);
        if (adTokenInvItem != null)
        {
            return InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(adTokenInvItem);
        }
        else
        {
            return false;
        }
    }
}
