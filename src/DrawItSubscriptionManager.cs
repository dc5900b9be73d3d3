/*
 * Grants VIP subscribers a daily coin reward through a prize popup, gated by a next-claim time
 * kept in save data under NEXT_VIP_COIN_TIME. TryGiveVIPFreeCoins checks ownership and that time,
 * and closing the popup moves it forward, so the time is written only on close.
 */
using Evrario.Market;
using UnityEngine;
using Core.Utils;
using DrawItServerObject;
using System;

public class DrawItSubscriptionManager : SubscriptionManager
{
    public static DrawItSubscriptionManager Instance
    {
        get { return GetTypedInstance<DrawItSubscriptionManager>(); }
    }

    protected override bool SubscriptionEnabledClientSwitch()
    {
        return true;
    }

    protected override bool SubscriptionBootFullScreenPopUpEnabledClientSwitch()
    {
        return true;
    }

    public void TryGiveVIPFreeCoins()
    {
        bool hasVIP = DrawItProducts.HasSubscriptionProduct();

        if (hasVIP)
        {
            long currentTime = Core.Utils.Date.GetEpochTimeMills();
            // A missing entry defaults to 0, so a subscriber with no stored time sees the popup on
            // the first check.
            long epochNextFreeCoins = SaveDataManager.GetLong("NEXT_VIP_COIN_TIME", 0);

            if (currentTime >= epochNextFreeCoins)
            {
                PrizeBoxCollectPopup popup = PopupBase.ShowPopup<PrizeBoxCollectPopup>("Prefabs/Popups/PrizeBoxCollectPopup", OnClose);
                popup.Config(GetDailyCoins());
            }
        }
    }

    private float DailyRewardMultiplier ()
    {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.drawItSubscriptionSettings.dailyCoinReward;
    }

    public void OnSubscriptionPurchased()
    {
        DateTime dateTime = DateTime.Today;
        long epochTime = dateTime.Millisecond;
        SaveDataManager.SetLong("NEXT_VIP_COIN_TIME", epochTime);
    }

    /// <summary>
    /// The configured reward is a float, so a setting of 12.6 yields 13 coins.
    /// </summary>
    public int GetDailyCoins()
    {
        float dailyCoins = DailyRewardMultiplier();
        return Mathf.RoundToInt(dailyCoins);
    }

    void OnClose(int closeValue)
    {
        DateTime dateTime = DateTime.Today.AddDays(1);
        // Stores tomorrow's local midnight as UTC milliseconds since 1970, so the next reward
        // opens at the start of the next local day.
        long epochTime = (long)dateTime.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        SaveDataManager.SetLong("NEXT_VIP_COIN_TIME", epochTime);
    }
}
