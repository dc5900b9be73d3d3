/*
 * Level-up reward popup. On Awake it reads the coin reward for the new level and, if a character
 * product is gated at exactly this level and not yet owned, grants that character, optionally
 * equips it, and shows its portrait and pencil. Coins are not paid on open: No Thanks pays them
 * once and a finished rewarded video pays them twice, and each path then reactivates the screen
 * that the animation event hid and closes the popup. The continue button appears after a
 * configured delay, and a level_reached analytics event is sent on open.
 */
using Core.Ads;
using Core.Analytics;
using Core.Audio;
using Core.Localisation;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Market;
using LanneVik;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class PopupLevelUpReward : Core.Utils.PopupBase
{
    #region Constants
    public const string PREFAB_NAME = "Prefabs/Popups/PopupLevelUpReward";
    private const string ANIM_COINREWARD = "CoinReward";
    private const string ANIM_CHARACTERREWARD = "CharacterReward";
    private const string DOUBLE_COINS = "LEVEL_UP_DOUBLE_COINS";
    #endregion

    #region Editor Variables
    [SerializeField] private UIAnimator m_animator;
    [SerializeField] private Image m_characterImage;
    [SerializeField] private Text m_levelText;
    [SerializeField] private Text m_coinsText;
    [SerializeField] private Text m_charUnlockText;
    [SerializeField] private GameObject m_continueButtonObject;
    [SerializeField] private Image m_imagePencil;

    #endregion

    #region Instance Variables

    private int m_coinsEarned;

    #endregion

    #region UnityLifecycle
    //-------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
        // The reward is the first entry of the current level's currency unlock values.
        m_coinsEarned = XPManager.Instance.GetSettingsForCurrentLevel().currencyUnlocks.values[0];
        m_coinsText.text = m_coinsEarned.ToString();
        m_levelText.text = XPManager.Instance.GetLevel().ToString();
        // This check only picks the animation; the loop below repeats the same search to find and
        // grant the item.
        if (!DoesHaveItemToUnlock())
        {
            m_animator.PlayAnimation(ANIM_COINREWARD);        
        }
        else {
            m_animator.PlayAnimation(ANIM_CHARACTERREWARD);

            List <Product> products = ProductManager.Instance.GetAllShopProducts("characters");
            products.AddRange(ProductManager.Instance.GetAllShopProducts("subscriptions"));

            InventoryItem invItem = null;
            CharacterThemeAccessor item = null;
            int currentLevel = XPManager.Instance.GetLevel();
            // Takes the first product whose unlock level equals the current level exactly and,
            // within it, the first item the player does not own; owned items set item to null so
            // the search goes on.
            foreach (Product product in products)
            {
            if (currentLevel == product.extraData.levelUnlockRequirement)
                {
                    foreach (string inventoryItemCode in product.GetInventoryItemCodes())
                    {
                        invItem = InventoryItemManager.Instance.GetInventoryItem(inventoryItemCode);
                        if (invItem != null)
                        {
                            item = InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(invItem) ? null : InventoryItemThemeManager.Instance.GetItemInformation(invItem.clientID) as CharacterThemeAccessor;
                            if (item)
                            {
                                m_characterImage.sprite = item.m_characterPortrait;
                                m_charUnlockText.text = TextManager.Get("LevelUpUI.Unlocked");

                                m_imagePencil.sprite = item.m_spritePencil;
                                m_imagePencil.SetNativeSize();
                                break;
                            }
                        }
                    }
                    // The inner break only leaves the item loop; this one ends the product loop
                    // and leaves invItem on the matched item for the grant below.
                    if (item)
                    {
                        break;
                    }
                }
            }

            if (item)
            {
                // Grants one unit before the optional auto-equip, so the item is owned when it is
                // equipped.
                MutationHistoryManager.Instance.DoInventoryTransaction(invItem.code, 1);


                DrawItServerObject.DrawItGameSettings settings = DrawItGameSettingsManager.Instance.GetGameSettings();

                if (settings.levelUpResultsSettings.autoEquipCharacter)
                {
                    InventoryItemThemeManager.Instance.EquipItem(invItem);
                }
            }
        }
        m_continueButtonObject.SetActive(false);
        StartCoroutine(ShowContinueButton());
        Dispatcher.SendEvent("level_reached", "level_number", XPManager.Instance.GetLevel());
    }

    /// <summary>
    /// Returns true if any product gated at the current level holds an unowned character theme
    /// item; the break only leaves the inner loop, which does not change the result.
    /// </summary>
    private bool DoesHaveItemToUnlock(){
        bool hasItem = false;

        List<Product> products = ProductManager.Instance.GetAllShopProducts("characters");
        products.AddRange(ProductManager.Instance.GetAllShopProducts("subscriptions"));

        InventoryItem invItem = null;
        CharacterThemeAccessor item = null;
        int currentLevel = XPManager.Instance.GetLevel();
        foreach (Product product in products)
        {
            if (currentLevel == product.extraData.levelUnlockRequirement)
            {
                foreach (string inventoryItemCode in product.GetInventoryItemCodes())
                {
                    invItem = InventoryItemManager.Instance.GetInventoryItem(inventoryItemCode);
                    if (invItem != null) {
                        bool alreadyUnlocked = InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(invItem);

                        if (!alreadyUnlocked) {
                            item = InventoryItemThemeManager.Instance.GetItemInformation(invItem.clientID) as CharacterThemeAccessor;
                            if (item) {
                                hasItem = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return hasItem;
    }

    private IEnumerator ShowContinueButton()
    {
        DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // The setting is in milliseconds: 1500 waits 1.5 seconds.
        yield return new WaitForSeconds((float)((double)gameSettings.levelUpResultsSettings.continueButtonDelay / 1000));

        m_continueButtonObject.SetActive(true);
    }
    #endregion

    #region Anim Event
    /// <summary>
    /// Hides the current screen behind the popup; CloseAndReturn reactivates that same screen
    /// before closing.
    /// </summary>
    public void AnimEventHideScreen()
    {
        UI.Screen screen = ScreenManager.Instance.GetCurrentScreen();
        screen.gameObject.SetActive(false);
    }
    #endregion
    #region UI Callbacks
    public void OnNoThanksPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_NOT_NOW, (int)SoundBuses.SFX);
        AwardCoins();

        CloseAndReturn();
    }

    public void OnDoubleCoinsPressed()
    {
        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM, (int)SoundBuses.SFX);

        // Offline players get the plain no-connection popup; online players with no ad available
        // get it with the no-ad message instead.
        bool connection = Application.internetReachability != NetworkReachability.NotReachable;
        if (connection)
        {
            // Try show Ad
            if (AdsManager.Instance.CanShowUserRequestedAd(DOUBLE_COINS))
            {
                AdsManager.Instance.ShowUserRequestedAd(WatchVideoForDoubleCallback, DOUBLE_COINS);
            }
            else {
                // Otherwise show error pop up
                PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection").Init("PopupNoConnection.NoAdToShow");
            }
        }
        else
        {
            // No conneciton
            PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection");
        }

        AudioManager.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
    }

    /// <summary>
    /// Each call is one bank transaction of the base reward, tagged results_coins.
    /// </summary>
    private void AwardCoins()
    {
        MutationHistoryManager.Instance.DoBankTransaction("coin", m_coinsEarned, "results_coins");
    }

    /// <summary>
    /// Only a finished video pays, as two separate transactions of the base amount, e.g. 50 twice
    /// for 100 in total. Any other result pays nothing and leaves the popup open.
    /// </summary>
    public void WatchVideoForDoubleCallback(AdsManager.VideoResult result)
    {
        if (result != AdsManager.VideoResult.Finished)
        {
        }
        else
        {
            AwardCoins();
            AwardCoins();
            CloseAndReturn();
        }
    }

    private void CloseAndReturn()
    {
        UI.Screen screen = ScreenManager.Instance.GetCurrentScreen();
        screen.gameObject.SetActive(true);

        Close();
    }
    #endregion
}
