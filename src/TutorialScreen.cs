/*
 * Runs the first-play tutorial screen. On start it saves whether banner ads were on, turns them
 * off, and keeps the play button disabled until the tutorial video animation finishes. Pressing
 * play restores the saved banner state, marks the tutorial as done, records the time and opens
 * player matchmaking.
 */
using Core.Ads;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : UI.Screen
{
    private const string ANIM_TUTORIAL = "tutorial";
    private const string ANIM_TUTORIALVIDEO = "TutorialVideo";
    private const string ANIM_TUTORIALPLAYBUTTON = "TutorialPlayButton";
    private const string ANIM_PLAYBUTTON = "PlayButton";
    private const string ANIM_DEFAULT = "Default";
    private const string ANIM_PLAYBUTTON_DISABLED = "PlayButton-Disabled";
    [SerializeField]
    private Button m_playButton;
    [SerializeField]
    private UIAnimator m_buttonAnim;
    [SerializeField]
    private UIAnimator m_anim;
    private bool m_bannersEnabled;

    // INITIALIZATION -----------------------------------------------

    protected override void Start()
    {
        // Read before disabling, so OnPlayPressed restores the earlier setting instead of always
        // turning banners on.
        m_bannersEnabled = AdsManager.Instance.AreBannerAdsEnabled();
        AdsManager.Instance.EnableBannerAds(false);
        // Stays non-interactive until the video animation's completion callback below enables it.
        m_playButton.interactable = false;
        m_buttonAnim.PlayAnimation(ANIM_PLAYBUTTON_DISABLED);
        base.Start();
        BackgroundManager.Instance.TurnBackgroundOff();
        Core.Audio.AudioManager.Instance.Play(AudioClips.MENU_MUSIC, 1);
        m_anim.PlayAnimation(ANIM_TUTORIALVIDEO, () =>
        {
            m_playButton.interactable = true;
            m_buttonAnim.PlayAnimation(ANIM_PLAYBUTTON);
        });
    }

    public void OnPlayPressed()
    {
        AdsManager.Instance.EnableBannerAds(m_bannersEnabled);
        Core.Utils.SaveDataManager.SetBool("COMPLETED_FTUE", true);
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.FINDING_PLAYERS_SCREEN);
        // Converts seconds to whole milliseconds: 12.3456 s becomes 12345.
        DrawItGameSettingsManager.Instance.SetTutorialTime((long)(Time.realtimeSinceStartup * 1000));
        Core.Analytics.Dispatcher.SendEvent("tutorial_played");
        Core.Audio.AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }
}
