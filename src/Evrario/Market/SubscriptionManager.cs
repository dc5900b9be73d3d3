/*
 * Decides whether the subscription is offered. Both client switches are false here, so a subclass
 * must override them, and the subscription product must also be found among the shop products.
 */
using Core.Utils;

namespace Evrario.Market
{
    public class SubscriptionManager : MonoSingleton<SubscriptionManager>
    {
        public bool GetSubscriptionEnabled()
        {
            return SubscriptionEnabledClientSwitch() && ProductManager.Instance.GetSubscriptionProduct() != null;
        }

        // Shown at boot, when the client switches it on, to a player without the subscription.
        public void TryShowBootFullScreenPopUp()
        {
            // The boot popup needs the subscription enabled, its own switch on, and no purchased
            // subscription.
            if (GetSubscriptionEnabled() && SubscriptionBootFullScreenPopUpEnabledClientSwitch() && !ProductManager.Instance.HasPurchasedSubscription())
            {
                PopupBase.ShowPopup<PopUpSubscriptionFullScreen>(PopUpSubscriptionFullScreen.PREFAB_NAME);
            }
        }

        protected virtual bool SubscriptionEnabledClientSwitch()
        {
            return false;
        }

        protected virtual bool SubscriptionBootFullScreenPopUpEnabledClientSwitch()
        {
            return false;
        }
    }
}
