/*
 * SendCurrencyUpdated passes the balance to every CurrencyUpdated subscriber and does nothing when
 * there are none.
 */
using System;

namespace Core.Events
{
    public static class CurrencyEvents
    {
        public static event Action<int> CurrencyUpdated;

        public static void SendCurrencyUpdated(int balance)
        {
            if (CurrencyUpdated != null)
            {
                CurrencyUpdated(balance);
            }
        }
    }
}
