using Core.Utils;

namespace Evrario.Market
{
    public class SubscriptionManager : MonoSingleton<SubscriptionManager>
    {
        public bool GetSubscriptionEnabled()
        {
            ProductManager products = ProductManager.Instance;
            return SubscriptionEnabledClientSwitch() && products.GetProductWithClientID(products.GetSubscriptionProductID()) != null;
        }

        public bool GetSubscriptionBootFullScreenPopUpEnabled()
        {
            return GetSubscriptionEnabled() && SubscriptionBootFullScreenPopUpEnabledClientSwitch();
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
