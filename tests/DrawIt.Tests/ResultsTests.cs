/*
 * Checks the end-of-round results and the XP economy. ShowResults sets the static GameScores,
 * including the opponent names A, B and C, and opens the results screen directly. The tests then
 * read placings, coin texts and bonuses, the XP award with its level-up popup, and the doubling
 * and skip buttons that bank coins. Other tests call XPManager directly to check level thresholds,
 * carry-over and the level cap. The last test checks when the fill-XP button appears.
 */
using System.Linq;
using Core.Utils;
using Core.XP;
using Evrario;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultsTests : GameTest
{
    // What TimeUp does when a round ends with these scores.
    private static ResultsScreen ShowResults(int player, int ai1, int ai2, int ai3)
    {
        GameScores.playerScore = player;
        GameScores.ai1Score = ai1;
        GameScores.ai2Score = ai2;
        GameScores.ai3Score = ai3;
        GameScores.ai1Name = "A";
        GameScores.ai2Name = "B";
        GameScores.ai3Name = "C";
        // All screens are replaced with the results screen, which shows the scores set just above.
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
        return Active<ResultsScreen>();
    }

    [Fact]
    public void ResultsGiveXPLevelUpRewardWithCharacterAndBankCoinsAndSkips()
    {
        BootToHome();
        // 30 XP takes the player to level 2 before the results add more. One of the 3 skips is
        // spent, leaving 2.
        XPManager.Instance.GiveXP(30);
        MutationHistoryManager.Instance.DoBankTransaction("skip", -1, "test");
        ResultsScreen results = ShowResults(6, 7, 6, 2);
        // With scores 6, 7, 6, 2, A leads with 7. The player ties B on 6 and is expected to be
        // placed second, earning 37.
        Assert.Equal("Player", results.m_secondPlaceName.text);
        Assert.Equal("37", results.m_playerEarnings.text);
        Assert.True(results.m_skipsOfferButtonObject.activeSelf);

        results.AnimEventAwardXP();
        Assert.True(RunUntil(() => Active<PopupLevelUpReward>() != null, 5f));
        // The awarded XP lifts level 2 to level 3 with 10 left over. The reward popup shows level
        // 3's 75 coins, and CatCharacter becomes equipped.
        Assert.Equal(3, XPManager.Instance.GetLevel());
        Assert.Equal(10, XPManager.Instance.GetXP());
        Assert.Equal(10f / 70f, ((Animator)Field(Active<DrawItXPBarResultsScreen>(), "m_barAnim")).GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
        PopupLevelUpReward popup = Active<PopupLevelUpReward>();
        Assert.Equal("75", ((Text)Field(popup, "m_coinsText")).text);
        Assert.Equal("CatCharacter", MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter().clientID);

        popup.OnDoubleCoinsPressed();
        // A skipped rewarded ad gives nothing, so coins stay at 120.
        SkipAd();
        Assert.Equal(120, Balance("coin"));
        popup.OnDoubleCoinsPressed();
        Run(1.5f);
        Assert.Null(Active<PopupLevelUpReward>());
        // The second press doubles the 75 to 150. Coins become 120 + 150 = 270, and the popup
        // closes.
        Assert.Equal(270, Balance("coin"));

        results.OnExtraSkipsPressed();
        Run(1.5f);
        Assert.Equal(4, Balance("skip"));
        // Extra skips adds 2 skips, taking them from 2 to 4. It also banks the match's 37 coins,
        // so 270 + 37 = 307, and then returns home.
        Assert.Equal(307, Balance("coin"));
        Assert.NotNull(Active<HomeScreen>());
    }

    [Fact]
    public void TieModesPlaceThePlayerAndEachPlaceScoresItsBonus()
    {
        Boot();
        DrawItServerObject.DrawItGameSettings.LevelCompleteSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings().levelCompleteSettings;
        settings.playerPositionInTieMode = 0;
        // In mode 0, the opponent tied with the player on 5 is placed first.
        Assert.Equal("A", ShowResults(5, 5, 3, 1).m_firstPlaceName.text);

        settings.playerPositionInTieMode = 2; // a coin decides the tie: over 20 shows both come first
        Assert.Equal(new[] { "A", "Player" }, Enumerable.Range(0, 20).Select(i => ShowResults(5, 5, 3, 1).m_firstPlaceName.text).Distinct().OrderBy(n => n));

        settings.playerPositionInTieMode = 1;
        ResultsScreen results = ShowResults(5, 5, 3, 1);
        Assert.Equal("Player", results.m_firstPlaceName.text);
        // In mode 1, the player is placed first for the scores 5, 5, 3, 1, so the player's
        // earnings equal first place's 45.
        Assert.Equal(new[] { "45", "35", "21", "12", "+30", "+20", "+10", "+5", "45" }, new[] { results.m_firstPlaceCoins, results.m_secondPlaceCoins,
            results.m_thirdPlaceCoins, results.m_forthPlaceCoins, results.m_firstPlaceBonus, results.m_secondPlaceBonus, results.m_thirdPlaceBonus,
            results.m_forthPlaceBonus, results.m_playerEarnings }.Select(t => t.text));

        int coins = Coins();
        results.OnExtraSkipsPressed();
        SkipAd(); // no skips, but the match's coins all the same
        // Only the 45 match coins are added, because the ad was skipped.
        Assert.Equal(coins + 45, Coins());
    }

    [Fact]
    public void XPCarriesOverAcrossLevelsAndEachLevelHasItsCoins()
    {
        Boot();
        XPManager xp = XPManager.Instance;
        // Level 1 needs 30 XP, so 29 does not level up and 30 does.
        Assert.Equal(30, xp.GetXPRequiredToLevelUp());
        Assert.False(xp.WillLevelUp(29));
        Assert.True(xp.WillLevelUp(30));

        xp.GiveXP(85);
        // Of the 85 XP, 30 reach level 2 and 50 more reach level 3, leaving 5 to carry over. Level
        // 3 needs 65 and unlocks 75 coins.
        Assert.Equal(3, xp.GetLevel());
        Assert.Equal(5, xp.GetXP());
        Assert.Equal(65, xp.GetXPRequiredToLevelUp());
        Assert.Equal(75, xp.GetSettingsForCurrentLevel().currencyUnlocks.values[0]);

        xp.GiveXP(10000);
        // 10000 XP stops at level 10. At that level no amount levels up, and the coin unlock is
        // 250.
        Assert.Equal(10, xp.GetLevel());
        Assert.False(xp.WillLevelUp(1000));
        Assert.Equal(250, xp.GetSettingsForCurrentLevel().currencyUnlocks.values[0]);
    }

    [Fact]
    public void FillXPButtonShowsOnlyNearALevelWithAnAdAndGivesTheRest()
    {
        Boot();
        ShowResults(0, 0, 0, 0);
        UI.FillXPBarButton fill = Active<UI.FillXPBarButton>();
        GameObject button = (GameObject)Field(fill, "m_button");
        // Config(5) and Config(30) keep the button hidden. Config(15) shows it only while the
        // network is reachable.
        fill.Config(5);
        Assert.False(button.activeSelf);
        fill.Config(30);
        Assert.False(button.activeSelf);
        Application.internetReachability = NetworkReachability.NotReachable;
        fill.Config(15);
        Assert.False(button.activeSelf);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        fill.Config(15);
        Assert.True(button.activeSelf);

        fill.OnPressed();
        Assert.True(RunUntil(() => Active<PopupLevelUpReward>() != null, 5f));
        Assert.Equal(2, XPManager.Instance.GetLevel());
        // Pressing the button fills the bar to exactly level 2 with 0 XP left, and the button
        // hides again.
        Assert.Equal(0, XPManager.Instance.GetXP());
        Assert.False(button.activeSelf);
    }
}
