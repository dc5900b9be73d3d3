/*
 * Checks the bank, the inventory, ads, the subscription and offers through their managers and
 * popups. Items are granted with MutationHistoryManager transactions, with no purchase flow.
 * Purchases made through the UI go unpaid, and the tests expect nothing to be granted from them.
 * Some tests reset the engine and boot again to show what persists. The last test serves altered
 * server data from the persistent data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core.Utils;
using Evrario;
using Evrario.Market;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MarketTests : GameTest
{
    [Fact]
    public void OwningNoAdsStopsBannersAndInterstitialsButNotRewardVideos()
    {
        BootToHome();
        Run(2f);
        Core.Ads.AdsManager ads = Core.Ads.AdsManager.Instance;
        ads.EnableBannerAds(true);
        Assert.True(AdNetwork.Advertisement.bannerShown);
        Assert.True(ads.CanShowIntersitial("clear_button"));

        // Granting the no-ads item directly is expected to hide the banner that is already shown,
        // at once.
        MutationHistoryManager.Instance.DoInventoryTransaction("drawit_no_ads", 1);

        Assert.False(AdNetwork.Advertisement.bannerShown);
        // A banner request after ownership still leaves the banner hidden. Interstitials are
        // refused, but user-requested videos such as SPIN are still allowed.
        ads.EnableBannerAds(true);
        Assert.False(AdNetwork.Advertisement.bannerShown);
        Assert.False(ads.CanShowIntersitial("clear_button"));
        Assert.False(ads.TryToShowInterstitial("after_results"));
        Assert.True(ads.CanShowUserRequestedAd("SPIN"));
    }

    [Fact]
    public void BankAndInventoryChangesAreSavedAndAnnouncedAndStartingBalancesGivenOnce()
    {
        BootToHome();
        Assert.Equal(120, Coins());
        List<int> announced = new List<int>();
        // The handler is kept in a variable so that the same delegate can be removed after the two
        // transactions.
        Action<int> handler = announced.Add;
        Core.Events.CurrencyEvents.CurrencyUpdated += handler;
        MutationHistoryManager.Instance.DoBankTransaction("coin", -20, "test");
        MutationHistoryManager.Instance.DoInventoryTransaction("pack_food", 1);
        Core.Events.CurrencyEvents.CurrencyUpdated -= handler;
        // Each transaction announces the new balance. Coins go from 120 to 120 - 20 = 100, then
        // pack_food goes to 1.
        Assert.Equal(new[] { 100, 1 }, announced);

        // After a reset and a new boot, the saved values come back. Coins are 100, not the
        // starting 120, so starting balances are not given again. Skip is still 3.
        Engine.Reset();
        Boot();
        Assert.Equal(100, Coins());
        Assert.True(Owns("pack_food"));
        Assert.Equal(3, Balance("skip"));
    }

    [Fact]
    public void SubscriptionFollowsSettingsAndUseStatsBuysUnpaidAndGivesDailyCoinsOnlyToVip()
    {
        BootToHome();
        Assert.NotNull(Active<SubscriptionButton>());
        // Every subscribe path is pressed, but with no payment made no subscription and no
        // drawit_vip ownership result.
        Active<PopUpSubscriptionFullScreen>().OnStartSubPressed();
        Active<SubscriptionButton>().OnSubscriptionsPressed();
        Active<PopUpSubscription>().OnSubscribePressed();
        Run(0.5f);
        Assert.False(ProductManager.Instance.HasPurchasedSubscription());
        Assert.False(Owns("drawit_vip"));

        Assert.Equal(2, UseStatsManager.Instance.GetNumberOfSessions());
        Assert.False(PopUpSubscription.CheckShouldShow());
        // With 3 sessions and a one-day delay, the products-fetched event removes the button, and
        // the auto popup still may not show.
        SaveDataManager.SetInt("USE_STATS_SESSIONS", 3);
        LanneVik.GameSettings.SubscriptionSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings().subscriptionSettings;
        settings.showSubscriptionButtonAfterXDays = 1;
        Core.Events.MarketEvents.SendProductsFetched();
        Assert.Null(Active<SubscriptionButton>());
        Assert.False(PopUpSubscription.CheckShouldShow());
        settings.showSubscriptionButtonAfterXDays = 0;
        // With no delay, the popup may show once. The second check fails, and TIMES_SHOWN_AUTO
        // records the single show.
        Assert.True(PopUpSubscription.CheckShouldShow());
        Assert.False(PopUpSubscription.CheckShouldShow());
        Assert.Equal(1, SaveDataManager.GetInt(BucketSubscriptions.TIMES_SHOWN_AUTO, 0));

        int coins = Coins();
        DrawItSubscriptionManager.Instance.TryGiveVIPFreeCoins();
        // Without drawit_vip, the call gives no coins.
        Assert.Equal(coins, Coins());
        MutationHistoryManager.Instance.DoInventoryTransaction("drawit_vip", 1);
        DrawItSubscriptionManager.Instance.TryGiveVIPFreeCoins();
        // VIP grants 100 coins. Doubling them in the prize box adds another 100, for 200 in total.
        // A further call after collecting gives nothing more.
        Assert.Equal(coins + 100, Coins());
        Active<PrizeBoxCollectPopup>().OnDoublePressed();
        Run(1.5f);
        Assert.Equal(coins + 200, Coins());
        Active<PrizeBoxCollectPopup>().OnCollectPressed();
        DrawItSubscriptionManager.Instance.TryGiveVIPFreeCoins();
        Assert.Equal(coins + 200, Coins());
    }

    [Fact]
    public void SpecialOfferFilledFromServerBuysUnpaidAndCoolsDown()
    {
        BootToHome();
        Assert.Null(Active<PopupForceUpgrade>());
        SpecialOfferPopup popup = Active<SpecialOfferPopup>();
        Assert.Equal("VIP offer", ((Text)Field(popup, "m_titleText")).text);
        Assert.Equal("£3.99", ((Text)Field(popup, "m_offerText")).text);
        Assert.Equal("Now £1.99", ((Text)Field(popup, "m_cbaButtonText")).text);
        // The shown count is stored per offer id, here vip_offer, and is already 1 after the boot
        // showing.
        Assert.Equal(1, SaveDataManager.GetInt("repeat_shown_count", "vip_offer", 0));

        ProductManager.PurchaseResult? result = null;
        Action<LanneVik.Product, ProductManager.PurchaseResult> handler = (p, r) => result = r;
        SpecialOfferEvents.SpecialOfferPurchased += handler;
        popup.OnCTAPressed();
        SpecialOfferEvents.SpecialOfferPurchased -= handler;
        // The CTA purchase goes unpaid, so the event reports FAILED and drawit_vip is not owned.
        Assert.Equal(ProductManager.PurchaseResult.FAILED, result);
        Assert.False(Owns("drawit_vip"));

        // The save keeps the shown state across the reset. The next boot lands on home with no
        // offer.
        SaveDataManager.Instance.Save();
        Engine.Reset();
        Boot();
        Assert.NotNull(Active<HomeScreen>());
        Assert.Null(Active<SpecialOfferPopup>());
    }

    [Fact]
    public void ForceUpgradeShownWhenServerAsksForANewerClient()
    {
        // Builds a copy of the server data under the persistent data path, so version.json can be
        // replaced without touching the source folder.
        string data = Path.Combine(Application.persistentDataPath, "serverdata");
        string source = Path.Combine(Application.dataPath, "..", "stubs", "GameServer", "data");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            // File.Copy is called without overwrite and throws if the copy already exists, so the
            // data folder must start empty.
            File.Copy(file, copy);
        }
        // Replaces version.json so the server asks for lowestClientVersion 1.1.0.
        File.WriteAllText(Path.Combine(data, "version.json"), "{\"hits\": [], \"helper\": {\"lowestClientVersion\": \"1.1.0\"}}");
        GameServer.GameServerHost.Start(Resources.Load<ServerSettings>("ServerSettings").baseURL, data, Path.Combine(data, "state"));
        // Booting with server: false after the host has started on this data is expected to bring
        // up the force-upgrade popup.
        Boot(server: false);
        Assert.NotNull(Active<PopupForceUpgrade>());
    }
}
