/*
 * Boots to the home screen and checks what it shows and how it reacts: the pack count, the
 * equipped avatar, the gatcha animation, the currency texts, the popup order, the XP bar fill,
 * player-name editing and the settings popup. Each test starts from BootToHome and reads fields by
 * name through Field. Where an animator state is read, Run is called first so time can pass.
 */
using Core.Utils;
using Core.XP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void HomeShowsPacksAvatarGatchaCurrenciesAndXPAfterBootPopups()
    {
        BootToHome();
        HomeScreen home = Active<HomeScreen>();
        Assert.Equal("2 of 5 packs", home.m_wordsAvailable.text);
        // The avatar image must show the very sprite of the equipped character's portrait, checked
        // by reference rather than by equality.
        Assert.Same(MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter().m_characterPortrait, ((Image)Field(home, "m_avatarImage")).sprite);
        Animator gatcha = ((Component)Field(home, "m_gatchaAnimator")).GetComponent<Animator>();
        Assert.True(gatcha.gameObject.activeSelf && gatcha.GetCurrentAnimatorStateInfo(0).IsName("GatchaAvailable"));
        CurrencyButtons currencies = Active<CurrencyButtons>();
        Assert.Equal("120", ((Text)Field(currencies, "m_coinsText")).text);
        Assert.Equal("3", ((Text)Field(currencies, "m_skipCurrencyValueText")).text);

        // Boot interstitial first, then the home-screen special offer.
        Assert.True(Active<CrossPromotionInterstitialPopup>().transform.GetSiblingIndex() < Active<SpecialOfferPopup>().transform.GetSiblingIndex());

        // 15 of the 30 XP to level 2 fill half the bar.
        XPManager.Instance.GiveXP(15);
        Run(1.5f);
        Assert.Equal(0.5f, ((Animator)Field(Active<DrawItXPBarHomeScreen>(), "m_barAnim")).GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
    }

    [Fact]
    public void NewPlayerHasDefaultNameAndRenameSavesOrBlankRestores()
    {
        BootToHome();
        HomeScreen home = Active<HomeScreen>();
        Assert.Equal("Player", ((Text)home.m_inputField.placeholder).text);
        Assert.Equal(string.Empty, home.m_inputField.text);

        // The input's text and the handler's argument are given the same value, as they would be
        // after a real edit.
        home.m_textInput.text = "Bob";
        home.OnUsernameEditEnd("Bob");
        Assert.Equal("Bob", SaveDataManager.GetString("PLAYER_NAME", string.Empty));

        // A blank edit must not wipe the name. The label, the field and the saved PLAYER_NAME all
        // keep Bob.
        home.m_textInput.text = string.Empty;
        home.OnUsernameEditEnd(string.Empty);
        Assert.Equal("Bob", home.m_userName.text);
        Assert.Equal("Bob", home.m_inputField.text);
        Assert.Equal("Bob", SaveDataManager.GetString("PLAYER_NAME", string.Empty));
    }

    [Fact]
    public void SettingsPopupOpensAndClosesOnBack()
    {
        BootToHome();
        Active<HomeScreen>().OnSettingsPressed();
        Assert.NotNull(Active<PopUpSettings>());
        // A system back press is expected to close the settings popup that was opened just above.
        Core.Events.GeneralEvents.SendSystemBackPressed();
        Assert.Null(Active<PopUpSettings>());
    }
}
