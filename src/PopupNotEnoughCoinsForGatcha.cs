/*
 * Popup shown when coins fall short of a gacha. It lists the word packs and offers a rewarded
 * video for coins. Awake fills the pack grid and writes the reward amount into the localised
 * button text. A finished video credits the configured coin amount and closes the popup only when
 * the new balance covers the current gacha cost; otherwise the popup stays open for another try.
 */
using Core.Ads;
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using DrawItServerObject;
using Evrario;
using Evrario.Market;
using UnityEngine;
using UnityEngine.UI;

public class PopupNotEnoughCoinsForGatcha : PopupBase {

    private const string REWARD_AD_COINS = "COINS";

    public const string PREFAB_NAME = "Prefabs/Popups/PopupNotEnoughCoinsForGatcha";

    [SerializeField]
    private Text m_ButtonText;
    [SerializeField]
    private GridPacksOwned m_gridPacksOwned;

    protected override void Awake() {
        base.Awake();
        
        m_gridPacksOwned.Configure();

        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The localised text is a format string whose placeholder takes the videoForCoins amount.
        m_ButtonText.text = string.Format(TextManager.Get("PopupNotEnoughCoinsForGatcha.RewardButton"), settings.gatchaSettings.videoForCoins);
    }

    public void OnClosePressed() {
        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_NOT_NOW, (int)SoundBuses.SFX);

        Close();
    }

    public void OnVideoForCoinsPressed() {
        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM, (int)SoundBuses.SFX);

        // Offline players get the plain no-connection popup; online players with no ad available
        // get the same popup with the no-ad message.
        bool connection = Application.internetReachability != NetworkReachability.NotReachable;
        if (connection) {
            // Try show Ad
            if (AdsManager.Instance.CanShowUserRequestedAd(REWARD_AD_COINS)) {
                AdsManager.Instance.ShowUserRequestedAd(WatchVideoForCoinsCallback, REWARD_AD_COINS);
            }
            else {
                // Otherwise show error pop up
                PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection").Init("PopupNoConnection.NoAdToShow");
            }
        }
        else {
            // No conneciton
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
        }
    }

    /// <summary>
    /// E.g. a balance of 80 plus a 50-coin reward is 130: against a cost of 150 the popup stays
    /// open, against 120 it closes. Unfinished videos change nothing.
    /// </summary>
    public void WatchVideoForCoinsCallback(AdsManager.VideoResult result) {
        if (result != AdsManager.VideoResult.Finished) {
        }
        else {
            AwardCoins();
            if (BankManager.Instance.GetCurrencyBalance("coin") >= WordPacksScreen.GetGatchaCost()) {
                Close();
            }
        }
    }

    private void AwardCoins() {
        DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();
        MutationHistoryManager.Instance.DoBankTransaction("coin", settings.gatchaSettings.videoForCoins, "none");
    }
}
