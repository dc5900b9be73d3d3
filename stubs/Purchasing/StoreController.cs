// Stand-in for the store billing service (Unity IAP): every purchase answers unpaid; nothing can make it pay.
using System;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown,
    }

    public static class StoreController
    {
        public static void InitiatePurchase(string productId, Action<string, PurchaseFailureReason> onPurchaseFailed)
        {
            Debug.Log("[Billing] purchase " + productId + ": not paid");
            onPurchaseFailed(productId, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
