/*
 * Raises ProductsFetched for subscribers; sending with no subscribers does nothing.
 */
using System;

namespace Core.Events
{
    public static class MarketEvents
    {
        public static event Action ProductsFetched;

        public static void SendProductsFetched()
        {
            if (ProductsFetched != null)
            {
                ProductsFetched();
            }
        }
    }
}
