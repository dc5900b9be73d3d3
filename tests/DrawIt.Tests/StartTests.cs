/*
 * Checks first-launch consent: a fresh boot shows only the consent popup, while a player who
 * refused consent and finished the tutorial boots without the server onto the home screen.
 */
using UI.Popups;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewPlayerGetsConsentPopupAndRefusingPlayerStartsHomeFromCacheAndIsReminded()
    {
        Boot();
        Assert.NotNull(Active<PopUpGDPROneTap>());
        Assert.Null(Active<HomeScreen>());

        SetConsentAndTutorialDone(agreed: false);
        UnityEngine.Engine.Reset();
        GameServer.GameServerHost.Stop();
        Boot(server: false);

        Assert.NotNull(Active<HomeScreen>());
        Assert.Null(Active<PopUpGDPROneTap>());
        Assert.Null(Active<PopUpGDPRReminder>());
        // The consent reminder only appears once the cross-promotion interstitial is closed.
        Active<CrossPromotionInterstitialPopup>().OnClosePressed();
        Assert.NotNull(Active<PopUpGDPRReminder>());
    }
}
