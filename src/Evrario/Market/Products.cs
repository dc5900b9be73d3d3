/*
 * Virtual hooks for the no-ads and subscription product ids; both return null unless overridden.
 */
namespace Evrario.Market
{
    public class Products
    {
        public virtual string GetNoAdsProduct()
        {
            return null;
        }

        public virtual string GetSubscriptionProductID()
        {
            return null;
        }
    }
}
