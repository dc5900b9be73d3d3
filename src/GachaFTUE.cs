/*
 * Decides whether to show the gacha tutorial highlight, and shows it by moving the gacha button
 * under a dedicated transform and enabling a backdrop. The prompt is considered only when the
 * player can afford the next gacha and still lacks at least one common or special word pack. Once
 * the seen flag is set, a saved counter limits it to once every configured number of affordable
 * checks.
 */
using System.Collections.Generic;
using Core.Utils;
using UnityEngine;
using DrawItServerObject;
using Evrario.Market;

public class GachaFTUE : MonoBehaviour {

    [SerializeField] private GameObject m_gachaButton;
    [SerializeField] private GameObject m_bg;
    [SerializeField] private Transform m_ftueButtonTrans;

    private bool m_isPlaying;

    public void TryShowFTUE() {
        // Starts true and flips on the first common or special pack the player does not own; packs
        // of other rarities are ignored.
        bool ownsAllPacks = true;

        List<LanneVik.InventoryItem> wordPacks = InventoryItemManager.Instance.GetInventoryItemsByCategory("word_packs");
        for (int i = 0; i < wordPacks.Count; i++) {
            LanneVik.InventoryItem wordPack = wordPacks[i];
            if(wordPack.itemRarityID == "drawit_item_rarity_common_pack"  || wordPack.itemRarityID == "drawit_item_rarity_special_pack") {
                if (!InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(wordPack)) {
                    ownsAllPacks = false;
                    break;
                }
            }
        }

        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        int gatchasBought = SaveDataManager.GetInt("GATCHAS_PURCHASED");
        // The purchase count is clamped to the last cost entry, so with costs [100, 200, 300] a
        // player with 5 purchases pays 300.
        gatchasBought = Mathf.Min(gatchasBought, settings.gatchaSettings.costs.Length - 1);
        int balance = BankManager.Instance.GetCurrencyBalance("coin");
        int cost = settings.gatchaSettings.costs[gatchasBought];

        bool FTUESeen = SaveDataManager.GetBool("GACHA_FTUE_SEEN");
        if (balance >= cost && !ownsAllPacks) {
            if (!FTUESeen) {
                ShowFTUE();
            } else {
                // With X = 3 the counter goes 1, 2, then 3 shows the prompt and resets to 0; the
                // count is saved after every affordable check.
                int homeScreenGatcha = SaveDataManager.GetInt("GACHA_HOME_SCREEN_AFFORD");
                homeScreenGatcha++;
                if (homeScreenGatcha >= ShowFTUEEveryX()) {
                    ShowFTUE();
                    homeScreenGatcha = 0;
                }
                SaveDataManager.SetInt("GACHA_HOME_SCREEN_AFFORD", homeScreenGatcha);
            }
        }
    }

    private int ShowFTUEEveryX() {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return settings.gatchaSettings.showFTUEEveryXCanAfford;
    }

    public bool IsPlaying() {
        return m_isPlaying;
    }

    private void ShowFTUE() {
        if(m_gachaButton && m_ftueButtonTrans) {
            m_gachaButton.transform.SetParent(m_ftueButtonTrans);
        }
        if(m_bg) {
            m_bg.SetActive(true);
        }

        // IsPlaying reports this flag; nothing in this class clears it.
        m_isPlaying = true;
    }
}
