/*
 * A prize box popup that grants coins and offers to double them with a rewarded ad. Config banks
 * the coin amount at once and shows the total. A fully watched ad banks the same amount again,
 * doubles the shown total and hides the double button. Open plays the VIP box opening animation
 * and then re-evaluates the double button. Animation event handlers turn on particle effects and
 * play the total reveal. Collect passes 0 to the callback, refreshes audio channels and closes.
 */
using Core.Ads;
using Core.Audio;
using Evrario;
using Evrario.Utils;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using UI;

using LanneVik;
using DrawItServerObject;

public class PrizeBoxCollectPopup : PopupBase
{
    public const string PREFAB_NAME ="Prefabs/Popups/PrizeBoxCollectPopup";

    private const string ANIM_PRIZEREVEAL = "PrizeReveal";
    private const string ANIM_PRIZEBOXINTRO = "PrizeBoxIntro";
    private const string ANIM_PRIZEBOXIDLE = "PrizeBoxIdle";
    private const string ANIM_PRIZEBOXOPENING = "PrizeBoxOpening";

    private const string LOCATION_REWARD_AD = "double_prize_box";

    private const string PRIZE_BOX_DESC = "PRIZE_BOX";

    [SerializeField] private UIAnimator m_popUpAnim = null;
    [SerializeField] private UIAnimator m_prizeBoxAnim = null;
    [SerializeField] private UIAnimator m_prizeBoxAnimVIP = null;
    [SerializeField] private Text m_totalText = null;
    [SerializeField] private GameObject[] m_vfx = null;
    [SerializeField] private GameObject m_collectButton = null;
    [SerializeField] private GameObject m_doubleButton = null;
    [SerializeField] private GameObject m_openButton = null;

    private int m_coinsToGive = 0;
    private bool m_doublePressed = false;

    /// <summary>
    /// Coins are banked here, before any button is pressed, so Collect only closes the popup and
    /// pays nothing more.
    /// </summary>
    public void Config(int coinsToGive)
    {
        m_coinsToGive = coinsToGive;
        if (m_totalText != null)
        {
            m_totalText.text = m_coinsToGive.ToString();
        }

        MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoBankTransaction("coin", m_coinsToGive, "vip_coins");
    }

    protected override void Awake()
    {
        base.Awake();

        // The double button is set from game settings alone as soon as the popup is created,
        // before any coin amount is configured.
        ShowButtons();
    }

    private void SendVIPCoinAnalytic()
    {
    }

    private void SendCoinBoxPopUpAnalytic()
    {
    }

    public void OnDoublePressed()
    {
        m_doublePressed = true;
        PlayPrizeBoxSFX(AudioClips.AUDIO_SFX_CONFIRM);

        // Both checks run up front, but the connection check is tested first. An offline player
        // gets the plain no-connection popup; an online player with no ad gets it with the
        // NoAdToShow key.
        bool adToShow = MonoSingleton<AdsManager>.Instance.CanShowUserRequestedAd(LOCATION_REWARD_AD);
        bool hasNetworkConnection = Application.internetReachability != NetworkReachability.NotReachable;

        // Has network connection
        if (hasNetworkConnection == false)
        {
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
            return;
        }

        // Has ads to show
        if (adToShow == false)
        {
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null).Init("PopupNoConnection.NoAdToShow");
            return;
        }

        // Play the ad
        MonoSingleton<AdsManager>.Instance.ShowUserRequestedAd(FinishVideoCallback, LOCATION_REWARD_AD);
    }

    private void FinishVideoCallback(AdsManager.VideoResult result)
    {
        // Only a finished video pays out. Any other result leaves the coins, the total and the
        // button unchanged.
        if (result == AdsManager.VideoResult.Finished)
        {
            MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoBankTransaction("coin", m_coinsToGive, "vip_coins");
            // The original amount is banked a second time and then the local total doubles. For
            // example, with 50 configured, 50 + 50 is banked and the text shows 100.
            m_coinsToGive += m_coinsToGive;
            if (m_totalText != null)
            {
                m_totalText.text = m_coinsToGive.ToString();
            }
            m_doubleButton.SetActive(false);
        }
    }

    private void Open()
    {
        // disable tap button
        m_openButton.SetActive( false );
        // ShowButtons is the completion callback, so the double button is re-evaluated only after
        // the VIP opening animation ends.
        m_prizeBoxAnimVIP.PlayAnimation( ANIM_PRIZEBOXOPENING, ShowButtons );
    }

    private void ShowButtons()
    {
        m_doubleButton.SetActive(ShouldDoubleButtonShowOnDailyRewardVIP());
    }

    /// <summary>
    /// Reads only the subscription setting for daily free coins. Ad availability is checked later,
    /// when the button is pressed.
    /// </summary>
    private bool ShouldDoubleButtonShowOnDailyRewardVIP()
    {
        DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        return gameSettings.drawItSubscriptionSettings.shouldDoubleButtonShowOnDailyFreeCoins;
    }

    /// <summary>
    /// Public and parameterless so an animation event can call it. It activates every object in
    /// m_vfx, so the array must contain no null entries.
    /// </summary>
    public void AnimEventEnableParticleEffects()
    {
        foreach (GameObject vfx in m_vfx)
        {
            vfx.SetActive(true);
        }
    }

    public void AnimEventRevealTotal()
    {
        // Passes no completion callback; the reveal animation only plays.
        m_popUpAnim.PlayAnimation(ANIM_PRIZEREVEAL, null);
    }

    public void OnOpenPressed()
    {
        PlayPrizeBoxSFX(AudioClips.AUDIO_SFX_CONFIRM);
        Open();
    }

    public void OnCollectPressed()
    {
        PlayPrizeBoxSFX(AudioClips.AUDIO_SFX_CONFIRM);
        SharedClose();
    }

    private void SharedClose()
    {
        if (m_callback != null)
        {
            // The caller receives 0 before channels are refreshed and the popup closes.
            m_callback(0);
        }

        AudioManager.Instance.UpdateChannels();
        SendVIPCoinAnalytic();
        Close();
    }

    private void PlayPrizeBoxSFX(AudioClipReference sound)
    {
        Core.Audio.AudioManager.Instance.PlayOneShot(
                sound,
                Core.Audio.AudioCategory.Ui,
                1);
    }

    /// <summary>
    /// Empty override, so the back button does nothing and Collect is the only way out of this
    /// popup.
    /// </summary>
    override protected void OnBackPressed()
    {
    }
}
