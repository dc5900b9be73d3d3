using System.IO;
using System.Linq;
using Core.GDPR;
using Core.Utils;
using UI.Popups;
using UnityEngine;
using Xunit;

public class GdprTests : GameTest
{
    // The consent records the server stand-in received, waiting for the given number.
    private static string[] Records(int count)
    {
        string log = Path.Combine(Application.persistentDataPath, "server", "gdpr.jsonl");
        Assert.True(RunUntil(() => File.Exists(log) && File.ReadAllLines(log).Length >= count), "consent posted");
        return File.ReadAllLines(log);
    }

    private static bool? Agreed()
    {
        string version = Core.Bootstrap.Instance.GetGDPRData().version;
        // Null means no answer is saved for the current version, which the tests keep apart from a
        // refusal (false).
        return SaveDataManager.HasKey("agreed_", version) ? SaveDataManager.GetBool("agreed_", version) : null;
    }

    private static void Toggle(Component popup, string name)
    {
        ((GDPRToggleBox)Field(popup, name)).OnTogglePressed();
    }

    [Fact]
    public void OneTapAgreeSavesConsentPostsItAndOpensTheTutorial()
    {
        Boot();
        PopUpGDPROneTap popup = Active<PopUpGDPROneTap>();
        Toggle(popup, "m_policyToggle");
        Toggle(popup, "m_gdprToggle");
        // With both toggles on, one press saves consent and posts two consented records.
        popup.OnISupportThisPressed();

        Assert.Equal(true, Agreed());
        string[] records = Records(2);
        Assert.Contains(records, r => r.Contains("\"consentID\":\"1\",\"status\":\"consented\""));
        Assert.Contains(records, r => r.Contains("\"consentID\":\"privacy_1\",\"status\":\"consented\""));
        Run(0.2f);
        Assert.Null(Active<PopUpGDPROneTap>());
        Assert.NotNull(Active<TutorialScreen>());
    }

    [Fact]
    public void OneTapRefusalPassesBothAreYouSureStages()
    {
        Boot();
        PopUpGDPROneTap popup = Active<PopUpGDPROneTap>();
        Toggle(popup, "m_policyToggle");
        popup.OnISupportThisPressed();
        Assert.Equal("ARE_YOU_SURE_STAGE_1", Field(popup, "m_currentState").ToString());
        popup.OnIUnderstandPressed();
        Assert.Equal("ARE_YOU_SURE_STAGE_2", Field(popup, "m_currentState").ToString());
        Assert.Null(Agreed());

        popup.OnIUnderstandPressed();
        Assert.Equal(false, Agreed());
        Assert.Contains(Records(2), r => r.Contains("\"consentID\":\"1\",\"status\":\"refused\""));
        Run(0.2f);
        Assert.Null(Active<PopUpGDPROneTap>());
        Assert.NotNull(Active<TutorialScreen>());
    }

    [Fact]
    public void OneTapPrivacySettingsSavedOffAsksAgainAndFixMySettingsGoesBack()
    {
        Boot();
        PopUpGDPROneTap popup = Active<PopUpGDPROneTap>();
        popup.OnLearnMorePressed();
        Assert.Equal("LEARN_MORE_PAGE", Field(popup, "m_currentState").ToString());
        popup.OnPrivacySettingsPressed();
        GameObject settingsPage = (GameObject)Field(popup, "m_infoSharingPage");
        Assert.True(settingsPage.activeSelf);

        // Saving with the info-sharing toggle still off hides the page and asks again instead of
        // saving.
        popup.OnSavedPressed();
        Assert.False(settingsPage.activeSelf);
        Assert.Equal("ARE_YOU_SURE_STAGE_1", Field(popup, "m_currentState").ToString());
        Assert.Null(Agreed());

        popup.OnFixMySettingsPressed();
        Assert.True(settingsPage.activeSelf);
        Toggle(popup, "m_infoSettingsToggle");
        popup.OnSavedPressed();
        Assert.Equal(true, Agreed());
        Run(0.2f);
        Assert.Null(Active<PopUpGDPROneTap>());
    }

    [Fact]
    public void PrivacyPopupRefusalPassesStagesThenRestoresTimeAndVolume()
    {
        BootToHome();
        Active<GDPRPrivacyButton>().OnPrivacyButtonPressed();
        PopUpGDPRPrivacy popup = Active<PopUpGDPRPrivacy>();
        // While it is open, the popup pauses time and mutes sound.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);

        Toggle(popup, "m_toggle");
        popup.OnConfrimPressed();
        Assert.Equal("ARE_YOU_SURE_STAGE_1", Field(popup, "m_currentState").ToString());
        popup.OnFixMySettingsPressed();
        Assert.Equal("MAIN_PAGE", Field(popup, "m_currentState").ToString());
        popup.OnConfrimPressed();
        // This press only moves on a stage; the true read here is the consent BootToHome saved.
        popup.OnIUnderStandPressed();
        Assert.Equal(true, Agreed());

        // The second press saves the refusal, posts it and sets time and volume back to 1.
        popup.OnIUnderStandPressed();
        Assert.Equal(false, Agreed());
        Assert.Contains("\"status\":\"refused\"", Records(1).Last());
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
        Run(0.2f);
        Assert.Null(Active<PopUpGDPRPrivacy>());
    }

    [Fact]
    public void ReminderShowsOncePerSessionAndClosesByTimeOrPrivacyButton()
    {
        BootToHome();
        // No reminder appears while consent is given.
        Assert.Null(Active<PopUpGDPRReminder>());
        SetConsent(false);
        GDPRManager manager = MonoSingleton<GDPRManager>.Instance;

        manager.TryShowGDPRReminder(false);
        Assert.NotNull(Active<PopUpGDPRReminder>());
        // The popup closes itself within 10.2 s of frames, and a second non-forced try in the same
        // session shows nothing.
        Run(10.2f);
        Assert.Null(Active<PopUpGDPRReminder>());
        manager.TryShowGDPRReminder(false);
        Run(0.2f);
        Assert.Null(Active<PopUpGDPRReminder>());

        // Passing true shows the reminder again despite the earlier showing.
        manager.TryShowGDPRReminder(true);
        Active<PopUpGDPRReminder>().OnPrivacyButtonPressed();
        Run(0.2f);
        Assert.Null(Active<PopUpGDPRReminder>());
        Assert.NotNull(Active<PopUpGDPRPrivacy>());
        Active<PopUpGDPRPrivacy>().OnConfrimPressed();
        Active<PopUpGDPRPrivacy>().OnIUnderStandPressed();
        Active<PopUpGDPRPrivacy>().OnIUnderStandPressed();

        // The settings' reminder type switches from the popup to the widget.
        DrawItGameSettingsManager.Instance.GetGameSettings().gdpr.reminderType = "widget";
        manager.TryShowGDPRReminder(true);
        Assert.NotNull(Active<GDPRReminderWidget>());
        // The widget removes itself within 11.2 s of frames.
        Run(11.2f);
        Assert.Null(Active<GDPRReminderWidget>());
        manager.TryShowGDPRReminder(true);
        Object.Destroy(Active<GDPRReminderWidget>().gameObject); // gone with its parent before its outro ends
        manager.TryShowGDPRReminder(true);
        // A try after the early destroy still shows a new widget.
        Assert.NotNull(Active<GDPRReminderWidget>());
    }
}
