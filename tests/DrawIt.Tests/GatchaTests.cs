/*
 * Checks the word-pack gacha from the home screen: spin costs and their count, pack awards, the
 * second spin paid by video, and the coin shortfall popup. Saved counters and bank transactions
 * set up each case. Packs won by spinning are then checked to lead the next round's word pairs.
 */
using System.Linq;
using Core.Utils;
using Evrario;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GatchaTests : GameTest
{
    [Fact]
    public void SpinTakesCostAndAwardsPackSecondSpinByVideoAndWonPacksLeadNextRound()
    {
        BootToHome();
        Active<HomeScreen>().OnGatchaPressed();
        Run(0.1f);
        WordPacksScreen gatcha = Active<WordPacksScreen>();
        string first = (string)Field(gatcha, "m_wordPackInvCodeToWin");
        gatcha.OnSpinPressed();
        // After the spin, 20 coins are left, one purchase is counted and the pack is owned.
        Assert.Equal(20, Coins());
        Assert.Equal(1, SaveDataManager.GetInt("GATCHAS_PURCHASED", 0));
        Assert.True(Owns(first));

        Run(1.5f);
        Active<WordUnlockedCelebration>().AnimEventFinishedReward();
        // Once the celebration ends, three grid cells sit in the active icon state and the video
        // spin offer is shown.
        Assert.Equal(3, gatcha.GetComponentsInChildren<GridWordPackCell>().Count(c =>
            ((Component)Field(c, "m_animator")).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("GridCellIcon-Active")));
        Assert.True(((GameObject)Field(gatcha, "m_spinAdsObject")).activeSelf);

        string second = (string)Field(gatcha, "m_wordPackInvCodeToWin");
        gatcha.OnSpinPressed();
        Run(2.5f);
        // The second spin is paid by video, so the balance stays at 20.
        Assert.Equal(20, Coins());
        Assert.True(Owns(second));
        Active<WordUnlockedCelebration>().AnimEventFinishedReward();

        Active<HomeScreen>().OnStartPressed();
        Run(0.5f);
        // The latest pack's first word leads pair 0, and the first pack's second word is in pair
        // 3.
        Assert.Equal(WordsManager.Instance.GetPack(second).constantNames[0], DrawingDataParse.Instance.GetWordPair(0).word1);
        Assert.Equal(WordsManager.Instance.GetPack(first).constantNames[1], DrawingDataParse.Instance.GetWordPair(3).word1);
    }

    [Fact]
    public void CostIndexClampsToLastCostAndShortfallOffersVideoCoins()
    {
        BootToHome();
        SaveDataManager.SetInt("GATCHAS_PURCHASED", 5);
        MutationHistoryManager.Instance.DoBankTransaction("coin", 30, "test");
        // The home label and GetGatchaCost are checked apart: with a count of 5, the label reads
        // 350 while the cost is 500.
        Assert.Equal("350", ((Text)Field(Active<HomeScreen>(), "m_gatchCost")).text);
        Assert.Equal(500, WordPacksScreen.GetGatchaCost());

        Active<HomeScreen>().OnGatchaPressed();
        Active<PopupNotEnoughCoinsForGatcha>().OnVideoForCoinsPressed();
        Run(1.5f);
        // The video reward brings the balance to 200, which is still short, so the popup stays
        // open.
        Assert.Equal(200, Coins());
        Assert.NotNull(Active<PopupNotEnoughCoinsForGatcha>());

        // The spin at the last cost keeps the count there.
        SaveDataManager.SetInt("GATCHAS_PURCHASED", 2);
        // 200 plus 300 coins pays exactly the 500 cost, leaving 0.
        MutationHistoryManager.Instance.DoBankTransaction("coin", 300, "test");
        Active<HomeScreen>().OnGatchaPressed();
        Run(0.1f);
        Active<WordPacksScreen>().OnSpinPressed();
        Assert.Equal(0, Coins());
        Assert.Equal(2, SaveDataManager.GetInt("GATCHAS_PURCHASED", 0));
    }
}
