/*
 * Runs the word-pack gatcha screen. ConfigureAllCells picks the pack to win, fills the carousel
 * with unowned common and special packs, and configures a separate winner cell. A spin charges
 * coins or, after the first spin, needs a rewarded ad. It grants the pack at once and plays a
 * random carousel animation, then the celebration. When the celebration finishes, the screen
 * either offers one more ad-paid spin with a freshly built carousel or returns to the start
 * screen. m_usedFirstSpin selects between these two phases.
 */
using System;
using System.Collections.Generic;
using Core.Ads;
using Core.Localisation;
using DrawItServerObject;
using Evrario.Market;
using UnityEngine;
using Core.Utils;
using Evrario;
using File = System.IO.File;
using Directory = System.IO.Directory;
using LanneVik;
using Core.Analytics;
using UnityEngine.UI;
using UI;

public class WordPacksScreen : UI.Screen
{
    private const string REWARD_AD_SPIN = "SPIN";
    private const string ANIM_CAROUSEL_SPIN01 = "Carousel-Spin01";
    private const string ANIM_CAROUSEL_SPIN02 = "Carousel-Spin02";
    private const string ANIM_CAROUSEL_SPIN03 = "Carousel-Spin03";
    private const string ANIM_DEFAULT = "Default";
    public string RARITY_COMMON { get; private set; }
    [SerializeField]
    private GameObject m_spinAdsObject;
    [SerializeField]
    private GameObject m_closeButtonObject;
    [SerializeField]
    private Transform m_cellsTransform;
    [SerializeField]
    private WordPackGatchaCell m_cellWinner;
    [SerializeField]
    private Button m_spinButton;
    [SerializeField]
    private WordUnlockedCelebration m_wordUnlockedCelebration;
    [SerializeField]
    private UIAnimator m_carouselAnimator;
    [SerializeField]
    private Text m_wordsAvailable;
    [SerializeField]
    private Color[] m_commonColors;
    [SerializeField]
    private Color m_rareColor;
    [SerializeField]
    private GridPacksOwned m_gridPacksOwned;
    /// <summary>
    /// Chosen in ConfigureAllCells and used for the grant, analytics and the celebration, so it
    /// must be set before any spin.
    /// </summary>
    private string m_wordPackInvCodeToWin;
    private bool m_usedFirstSpin;

    protected override void Awake()
    {
        base.Awake();
        ConfigureAllCells();
        m_gridPacksOwned.Configure();
        // Marks the gacha intro as seen as soon as the screen is created.
        SaveDataManager.SetBool("GACHA_FTUE_SEEN", true);
        BackgroundManager.Instance.TurnBackgroundOff();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Turns back on the background that Awake switched off.
        BackgroundManager.Instance.TurnBackgroundOn();
    }

    /// <summary>
    /// Returns true when any unowned pack has common or special rarity. Other rarities do not
    /// count, and an empty category returns false.
    /// </summary>
    public static bool HasEnoughItemsForGatcha()
    {
        var items = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        foreach(var item in items)
        {
            if(InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
            {
                continue;
            }
            if(item.itemRarityID == "drawit_item_rarity_common_pack" || item.itemRarityID == "drawit_item_rarity_special_pack")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both values are reset first, so the caller's values are always overwritten. Packs of every
    /// rarity count toward total.
    /// </summary>
    public static void GetWordPacksOwnedAndTotal(ref int owns, ref int total)
    {
        var inventoryItens = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        total = 0;
        owns = 0;
        for (int i = 0; i < inventoryItens.Count; i++)
        {
            var inventoryItem = inventoryItens[i];
            if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(inventoryItem))
            {
                owns++;
            }
            total++;
        }
    }

    private void ConfigureAllCells()
    {
        var items = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        var commonItemsToWin = new List<InventoryItem>();
        var specialItemsToWin = new List<InventoryItem>();
        m_carouselAnimator.PlayAnimation(ANIM_DEFAULT);
        int totalPacks = 0;
        int ownedPacks = 0;
        int notOwnedPacks = 0;
        // Owned packs of every rarity are counted, but only unowned common and special packs enter
        // the pools for display.
        foreach(var item in items)
        {
            if(item.itemRarityID == "drawit_item_rarity_common_pack")
            {
                if(InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    ownedPacks++;
                }
                else
                {
                    commonItemsToWin.Add(item);
                }
            }
            else if (item.itemRarityID == "drawit_item_rarity_special_pack")
            {
                if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    ownedPacks++;
                }
                else
                {
                    specialItemsToWin.Add(item);
                }
            }
            else
            {
                if (InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(item))
                {
                    ownedPacks++;
                }
            }
            totalPacks++;
        }
        // Includes unowned packs of other rarities, which are not in either display pool.
        notOwnedPacks = totalPacks - ownedPacks;

        WordPacks.Pack winner = null;

        // After the first spin, or when no unowned common pack is left, a rare winner is tried
        // first. A null result falls back to a common winner.
        if (m_usedFirstSpin || commonItemsToWin.Count == 0)
        {
            winner = WordsManager.Instance.GetFirstRareWordPackForGatchaWin();
        }

        if (winner == null)
        {
            winner = WordsManager.Instance.GetFirstCommonWordPackForGatchaWin();
        }

        m_wordPackInvCodeToWin = winner.inventoryItemCode;
        InventoryItem winnerInventoryItem = InventoryItemManager.Instance.GetInventoryItem(m_wordPackInvCodeToWin);

        // With 10 cells, the winner is taken out of the display pools only when more than 5 packs
        // are unowned. It then appears only in the winner cell, while with fewer unowned packs it
        // can still show in the carousel.
        if (notOwnedPacks > m_cellsTransform.childCount / 2)
        {
			specialItemsToWin.Remove(winnerInventoryItem);
			commonItemsToWin.Remove(winnerInventoryItem);
        }

        List<InventoryItem> displayList = new List<InventoryItem>();

        // About a third of the cells are rare, rounded up: 10 cells give ceil(3.2) = 4 rare and 6
        // common.
        int rarePacks = Mathf.CeilToInt(m_cellsTransform.childCount * 0.32f);
        int commonPacks = m_cellsTransform.childCount - rarePacks;
        // Each pass adds up to rarePacks rare and commonPacks common items. Small pools therefore
        // repeat across passes, and the list can end longer than the cell count. For example, with
        // 2 rare and 3 common available and 10 cells, the passes reach 5 and then 10.
        while (displayList.Count < m_cellsTransform.childCount)
        {
            TryAddPacksToList(commonItemsToWin, specialItemsToWin, ref displayList, commonPacks, rarePacks);
        }
        displayList.Shuffle();

        var cells = m_cellsTransform.GetComponentsInChildren<WordPackGatchaCell>();
        for (int i = 0; i < cells.Length; i++)
        {
            // Only the first cells.Length entries of the shuffled list are used, and each cell
            // gets its own random common colour.
            cells[i].Configure(displayList[i].code, GetRandomCommonColor(), m_rareColor);
        }

        m_cellWinner.Configure(winner.inventoryItemCode, GetRandomCommonColor(), m_rareColor);
        // The ad-spin prompt and the close button are shown only in the second phase.
        m_spinAdsObject.SetActive(m_usedFirstSpin);
        m_closeButtonObject.SetActive(m_usedFirstSpin);
        m_wordsAvailable.text = string.Format(TextManager.Get("HomeScreen.WordsUnlocked"), ownedPacks, totalPacks);
    }

    private Color GetRandomCommonColor()
    {
        // The integer Range excludes its upper bound, so the index is always within the array.
        var idx = UnityEngine.Random.Range(0, m_commonColors.Length);
        return m_commonColors[idx];
    }

    /// <summary>
    /// Both pools are shuffled in place on every call, so repeated passes pick different subsets
    /// and the caller's lists end up reordered. Rare items are added before common ones.
    /// </summary>
    private void TryAddPacksToList(List<InventoryItem> commonInventoryItems, List<InventoryItem> rareInventoryItems, ref List<InventoryItem> dispList, int commonPacks, int rarePacks)
    {
        if (rareInventoryItems.Count > 0)
        {
            rareInventoryItems.Shuffle();
        }
        if (commonInventoryItems.Count > 0)
        {
            commonInventoryItems.Shuffle();
        }
        for (int i = 0; i < rarePacks; i++)
        {
            if (i < rareInventoryItems.Count)
            {
                dispList.Add(rareInventoryItems[i]);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i < commonPacks; i++)
        {
            if (i < commonInventoryItems.Count)
            {
                dispList.Add(commonInventoryItems[i]);
            }
            else
            {
                break;
            }
        }
        
    }

    private void StartRandomCarouselAnim()
    {
        var anim = ANIM_CAROUSEL_SPIN01;
        // The float range is split at 1 and 2 into three roughly equal bands, one for each spin
        // animation.
        var rand = UnityEngine.Random.Range(0f, 3f);
        if (rand > 2f)
        {
            anim = ANIM_CAROUSEL_SPIN03;
        }
        else if (rand > 1f)
        {
            anim = ANIM_CAROUSEL_SPIN02;
        }

        m_carouselAnimator.PlayAnimation(anim, SpinAnimFinished);
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.GACHA_SPIN);
    }

    public void OnSpinPressed()
    {
        if (m_usedFirstSpin)
        {
            // Only a total lack of network is caught here. With a network but no ad ready, the
            // same popup shows a no-ad message.
            var internetReachable = Application.internetReachability != NetworkReachability.NotReachable;
            if (internetReachable)
            {
                if (AdsManager.Instance.CanShowUserRequestedAd(REWARD_AD_SPIN))
                {
                    AdsManager.Instance.ShowUserRequestedAd(WatchVideoForSpinCallback, REWARD_AD_SPIN);
                }
                else
                {
                    PopupNoConnection popup = PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
                    popup.Init("PopupNoConnection.NoAdToShow");
                }
            }
            else
            {
                // Shows the popup without calling Init with a message key.
                PopupNoConnection popup = PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
            }
        }
        else
        {
			DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();

			var nrOfGatchaBought = SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);
			// The stored purchase count is the index into the cost table.
			var gatchaCost = gameSettings.gatchaSettings.costs[nrOfGatchaBought];
            MutationHistoryManager.Instance.DoBankTransaction("coin", -gatchaCost, "gatcha");

			nrOfGatchaBought++;
			// Clamped after incrementing, so the last price repeats: with 3 costs, the stored
			// count goes 1, 2, 2, 2.
			nrOfGatchaBought = Mathf.Min(nrOfGatchaBought, gameSettings.gatchaSettings.costs.Length - 1);
			SaveDataManager.SetInt("GATCHAS_PURCHASED", nrOfGatchaBought);

            Dispatcher.SendEvent("gatcha_spin", "id", m_wordPackInvCodeToWin);

            StartSpinAndAward();
        }
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    public void OnClosePressed()
    {
        // The screen is replaced right away, whether or not an ad was shown.
        AdsManager.Instance.TryToShowInterstitial("gacha_close");
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_BACK, 2);
    }

    public void SpinAnimFinished()
    {
        m_wordUnlockedCelebration.gameObject.SetActive(true);
        // Passes the winner cell's colour, so the celebration uses the same colour the winner cell
        // was given.
        m_wordUnlockedCelebration.Configure(m_wordPackInvCodeToWin, m_cellWinner.GetBackgroundColor(), m_rareColor);
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.GACHA_AWARDED);
    }
    public void CelebrationAnimFinished()
    {
        m_wordUnlockedCelebration.gameObject.SetActive(false);
        m_gridPacksOwned.Configure();
        // The second phase is entered only once and only while an unowned common or special pack
        // remains. Rebuilding the cells picks a new winner, with rare preferred, and shows the
        // ad-spin and close objects.
        if (!m_usedFirstSpin && HasEnoughItemsForGatcha())
        {
            m_usedFirstSpin = true;
            m_spinButton.gameObject.SetActive(true);
            ConfigureAllCells();
        }
        else
        {
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.START_SCREEN);
        }
    }

    /// <summary>
    /// Applies the same clamp as OnSpinPressed, so it returns the price the next coin spin will
    /// charge.
    /// </summary>
    public static int GetGatchaCost()
    {
        DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        var nrOfGatchaBought = SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);
        nrOfGatchaBought = Mathf.Min(nrOfGatchaBought, gameSettings.gatchaSettings.costs.Length - 1);
        var gatchaCost = gameSettings.gatchaSettings.costs[nrOfGatchaBought];
        return gatchaCost;
    }

    /// <summary>
    /// Any result other than Finished grants nothing and leaves the screen unchanged.
    /// </summary>
    public void WatchVideoForSpinCallback(AdsManager.VideoResult result)
    {
        if(result == AdsManager.VideoResult.Finished)
        {
            Dispatcher.SendEvent("gatcha_respin", "id", m_wordPackInvCodeToWin);
            StartSpinAndAward();
        }
    }

    private void StartSpinAndAward()
    {
        StartRandomCarouselAnim();
        m_spinButton.gameObject.SetActive(false);
        m_closeButtonObject.SetActive(false);
        // The pack is granted when the spin starts, before any animation runs.
        MutationHistoryManager.Instance.DoInventoryTransaction(m_wordPackInvCodeToWin, 1);
        // The code is saved under a different key depending on whether this is the first spin or
        // the ad-paid respin.
        if (m_usedFirstSpin)
        {
            SaveDataManager.SetString("MUST_INCLUDE_WORD_PACK_CODE_SPIN_AGAIN", m_wordPackInvCodeToWin);
        }
        else
        {
            SaveDataManager.SetString("MUST_INCLUDE_WORD_PACK_CODE", m_wordPackInvCodeToWin);
        }
    }
}
