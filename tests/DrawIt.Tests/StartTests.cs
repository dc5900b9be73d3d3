using UI.Popups;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewPlayerGetsConsentPopupAndReturningPlayerStartsHomeFromCache()
    {
        Boot();
        Assert.NotNull(Active<PopUpGDPROneTap>());
        Assert.Null(Active<HomeScreen>());

        SetConsentAndTutorialDone();
        UnityEngine.Engine.Reset();
        GameServer.GameServerHost.Stop();
        Boot(server: false);

        Assert.NotNull(Active<HomeScreen>());
        Assert.Null(Active<PopUpGDPROneTap>());
    }
}
