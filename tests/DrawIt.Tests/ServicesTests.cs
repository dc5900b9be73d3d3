/*
 * Checks server-facing services. Server JSON fills settings objects by key, and queued requests
 * report a cached answer before the live one and report errors. Home promotions and the GDPR
 * reminder are checked online and offline, the boot postcard is shown once per install, and
 * palettes are picked per level. TestPalette adds a colours key to the base palette mappings, and
 * TestPaletteManager makes that palette type usable as a component. Some tests stop the game
 * server or reset the engine, so later steps see the saved state only.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Utils;
using DrawItServerObject;
using Evrario;
using UI;
using UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// A palette with an extra colours array, exposed under the mapping key colours.
    /// </summary>
    public class TestPalette : PaletteBase
    {
        public string[] colours;

        /// <summary>
        /// Adds the colours key after the base keys. The getter returns the field's current array.
        /// </summary>
        protected override void AddMappings()
        {
            base.AddMappings();
            AddMapping<string[]>("colours", () => colours);
        }
    }

    /// <summary>
    /// A concrete subclass, so that the generic manager can be added to a GameObject as a
    /// component.
    /// </summary>
    private class TestPaletteManager : PaletteManager<TestPalette>
    {
    }

    [Fact]
    public void ServerJsonFillsSettingsByMappingKeys()
    {
        ResponseObjectHandler answer = new ResponseObjectHandler(@"{""hits"":[{""id"":""s"",""type"":""game"",""data"":{""noAdsClientID"":""n"",
            ""gameplay"":{""gameDuration"":5000,""findingPlayersTips"":[""a"",""b""]},""gdpr"":{""reminderType"":""widget""},
            ""aiSettings"":{""maxSpreadForAI"":4,""aIControls"":[{""strokeDelay"":0.5},{""strokeDelay"":0.25}],""aiRandomChance"":{""chanceOfBetterAI"":7}},
            ""xpSystemSettings"":{""levels"":[{""xpRequired"":0},{""xpRequired"":30,""currencyUnlocks"":{""values"":[50]}}]}}},
            {""id"":""w"",""type"":""drawit_pack_template"",""data"":{""packs"":[{""name"":""P"",""inventory_item_code"":""p1"",""constant_ids"":[""cat""]},
            {""name"":""Q"",""inventoryItemCode"":""q1""}]}}]}");
        // Nested objects and arrays, such as gameplay, aiSettings and the XP levels, are filled
        // from the hit whose id is s.
        DrawItGameSettings settings = answer.GetHit<DrawItGameSettings>("s");
        Assert.Equal("n", settings.noAdsClientID);
        Assert.Equal(5000, settings.gameplay.gameDuration);
        Assert.Equal(new[] { "a", "b" }, settings.gameplay.findingPlayersTips);
        Assert.Equal("widget", settings.gdpr.reminderType);
        Assert.Equal(4, settings.aiSettings.maxSpreadForAI);
        Assert.Equal(new[] { 0.5f, 0.25f }, settings.aiSettings.aIControls.Select(c => c.strokeDelay));
        Assert.Equal(7, settings.aiSettings.aiRandomChance.chanceOfBetterAI);
        Assert.Equal(50, settings.xpSystemSettings.levels[1].currencyUnlocks.values[0]);
        WordPacks.Pack[] packs = answer.GetHit<WordPacks>("w").packs;
        // The first pack uses the keys inventory_item_code and constant_ids, and constant_ids fill
        // constantNames.
        Assert.Equal(("p1", "cat"), (packs[0].inventoryItemCode, packs[0].constantNames.Single()));
        // The camelCase inventoryItemCode key is not taken, so the second pack's code stays null.
        Assert.Null(packs[1].inventoryItemCode);
    }

    [Fact]
    public void CachedAnswerComesFirstAndFailureReachesErrorCallback()
    {
        Boot();
        List<string> log = new List<string>();
        // Each request caches to disk. The callbacks log error, answer and cached answer in the
        // order they fire.
        void Queue() => MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = "postcards", cacheToDisk = true }, null,
            e => log.Add("error"), h => log.Add("answer " + h.GetOrder()[0]), h => log.Add("cache " + h.GetOrder()[0]), 0);
        Queue();
        Assert.True(RunUntil(() => log.Count == 1));
        Queue();
        Assert.True(RunUntil(() => log.Count == 3));
        GameServer.GameServerHost.Stop();
        Queue();
        Assert.True(RunUntil(() => log.Count == 5));
        // The first call gives only an answer, as nothing is cached yet. The second gives the
        // cached answer before the live one. With the server stopped, the cache comes first, then
        // the error.
        Assert.Equal(new[] { "answer boot_postcard", "cache boot_postcard", "answer boot_postcard", "cache boot_postcard", "error" }, log);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HomeShowsPromotionsWhereAllowedThenGdprReminder(bool offline)
    {
        Boot();
        SaveDataManager.SetBool("COMPLETED_FTUE", true);
        PopUpGDPROneTap consent = Active<PopUpGDPROneTap>();
        consent.OnISupportThisPressed();
        consent.OnIUnderstandPressed();
        // Reachability is set for each case before the consent popup's last press.
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        consent.OnIUnderstandPressed();
        Run(0.5f);
        CrossPromotionAmbient[] featured = ((GameObject)Field(Active<HomeScreen>(), "m_crossPromoFeatureContainer")).GetComponentsInChildren<CrossPromotionAmbient>();
        CrossPromotionInterstitialPopup interstitial = Active<CrossPromotionInterstitialPopup>();
        if (offline)
        {
            // Offline, there is no featured promo and no interstitial, and the GDPR reminder shows
            // at once.
            Assert.Empty(featured);
            Assert.Null(interstitial);
            Assert.NotNull(Active<PopUpGDPRReminder>());
            return;
        }
        Assert.Equal("Try our puzzle game", ((Text)Field(featured.Single(), "m_title")).text);
        Assert.Equal("Try our racing game", ((Text)Field(interstitial.GetComponent<CrossPromotionAmbient>(), "m_title")).text);
        // Online, the reminder waits until the cross-promotion interstitial is closed.
        Assert.Null(Active<PopUpGDPRReminder>());
        interstitial.OnClosePressed();
        Run(0.1f);
        Assert.NotNull(Active<PopUpGDPRReminder>());
    }

    [Fact]
    public void BootPostcardShownOnceAndSeenStateKept()
    {
        // In the first session the boot postcard is shown and dismissed, the state is saved and
        // the engine reset. In the second session it must not show again.
        for (int session = 0; session < 2; session++)
        {
            Boot();
            Transform canvas = ScreenManager.Instance.GetCanvas().transform;
            PostcardManager.Instance.TryToShowMessage(PostcardManager.Location.BOOT, canvas);
            Assert.True(RunUntil(() => ((IList)Field(PostcardManager.Instance, "m_requestList")).Count == 1));
            // An AFTER_PLAY request shows no postcard.
            PostcardManager.Instance.TryToShowMessage(PostcardManager.Location.AFTER_PLAY, canvas);
            Run(1f);
            Assert.Null(Active<Postcard>());
            PostcardManager.Instance.TryToShowMessage(PostcardManager.Location.BOOT, canvas);
            if (session == 1)
            {
                Run(1f);
                Assert.Null(Active<Postcard>());
                return;
            }
            Assert.True(RunUntil(() => Active<Postcard>() != null));
            Active<Postcard>().OnContinuePressed();
            Run(0.1f);
            Assert.Null(Active<Postcard>());
            // The seen state is written into the already_seen JSON under the bundle's name, and
            // saved to disk before the reset.
            Assert.Contains("boot_postcard.bundle\":true", SaveDataManager.GetString("already_seen"));
            SaveDataManager.Instance.Save();
            Engine.Reset();
        }
    }

    [Fact]
    public void PalettesFetchedInOrderAndPickedPerLevel()
    {
        Boot();
        TestPaletteManager palettes = new GameObject("Palettes").AddComponent<TestPaletteManager>();
        // Palettes arrive asynchronously, so the test waits until level 0 has one.
        Assert.True(RunUntil(() => palettes.GetPalette(0) != null));
        // Levels 0, 2, 3, 6 and 12 get Sunny, Sunny, Ocean, Forest and Sunny.
        Assert.Equal(new[] { "Sunny", "Sunny", "Ocean", "Forest", "Sunny" }, new[] { 0, 2, 3, 6, 12 }.Select(i => palettes.GetPalette(i).clientID));
        Assert.Equal("#FFD23F", palettes.GetPalette(0).colours[0]);
        SaveDataManager.SetBool("COLOR_BLIND_ON", true);
        // With COLOR_BLIND_ON, level 3 gets the ColorBlind palette instead.
        Assert.Equal("ColorBlind", palettes.GetPalette(3).clientID);
        Assert.Equal(new Color(1f, 0f, 0f, 1f), palettes.GetColorFromHex("FF0000"));
        // Hex is read with or without #, and FF0000 gives pure red. With the second argument true,
        // the red channel reads 0.85.
        Assert.Equal(0.85f, palettes.GetColorFromHex("#FF0000", true).r, 3);
    }
}
