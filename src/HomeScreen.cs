/*
 * Fills the home screen from saved and inventory data, reacts to later changes, and decides which
 * popups appear on arrival. Awake fills the word-pack count, gatcha button, player name and
 * avatar, and subscribes to currency and equip events that refresh those parts until OnDestroy
 * unsubscribes. Start then walks popups in a fixed order: boot cross-promo interstitial,
 * home-screen special offer, GDPR reminder, then subscription popups only while nothing else is
 * open. The gatcha cost is read from the settings cost table at the index of gatchas already
 * bought, clamped to the last entry, both when drawing the button and when it is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core.Ads;
using Core.Analytics;
using Core.Audio;
using Core.GDPR;
using Core.Localisation;
using Core.Utils;
using Evrario;
using Evrario.Market;
using Core.Events;
using DrawItServerObject;

public class HomeScreen : UI.Screen
{
	private const string ANIM_GATCHAAVAILABLE = "GatchaAvailable";
	private const string ANIM_DEFAULT = "Default";
	private const string ANIM_GACHAAVAILABLENOSHEEN = "GachaAvailableNoSheen";

	public const string CROSS_PROMOLOCATION = "home_screen"; //for the cross promo data table
	public const string CROSS_PROMOLOCATION_FEATURE = "home_screen_feature"; //for the cross promo data table

	//UI
	public Text m_levelText;
	public Text m_wordsAvailable;
	public Text m_userName;
	public Text m_textInput;
	
	//Cross promo
	[SerializeField] private GameObject m_crossPromoAmbientContainer;
	[SerializeField] private GameObject m_crossPromoAmbientModel = null;
	[SerializeField] private GameObject m_crossPromoFeatureContainer;
	[SerializeField] private GameObject m_crossPromoFeatureModel = null;
	[SerializeField] private Image m_avatarImage = null;
	[SerializeField] private Text m_gatchCost = null;
	[SerializeField] private UI.UIAnimator m_gatchaAnimator;
	[SerializeField] private GachaFTUE m_gachaFTUE = null;
	[SerializeField] private GameObject m_sheen;
	[SerializeField] private Animator m_vipPortraitAnimator;
	
	public InputField m_inputField;
	
	public Image m_barFill;
	
	private bool m_crossPromoShown = false;
	/// <summary>
	/// Static, so it outlives any one HomeScreen instance: it is false only during the first Start
	/// of the session, which keeps the SkiddyCar popup check off that first visit.
	/// </summary>
	private static bool s_started = false;

	protected override void Awake()
	{
		base.Awake();
		
		// These static events hold this instance until OnDestroy removes the handlers.
		CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;
		UIEvents.ItemEquipped += HandleItemEquipped;
		
		SetupPackData();
		m_gachaFTUE.TryShowFTUE();
		ConfigureGatcha();

		MonoSingleton<AdsManager>.Instance.EnableBannerAds(true);

		string name = SaveDataManager.GetString("PLAYER_NAME", String.Empty);
		
		// A name equal to the localised default leaves the field empty with the default as
		// placeholder. Any other saved name, including an empty one when none was saved, goes to
		// the label and placeholder.
		if (name == TextManager.Get("HomeScreen.DefaultName"))
		{
			m_inputField.placeholder.GetComponent<Text>().text = TextManager.Get("HomeScreen.DefaultName");
			m_inputField.text = String.Empty;
		}
		else
		{
			m_userName.text = name;
			m_inputField.placeholder.GetComponent<Text>().text = name;
		}
		
		SetupAvatar();
	}


	private void SetupPackData()
	{
		List<LanneVik.InventoryItem> list = MonoSingleton<InventoryItemManager>.Instance.GetInventoryItemsByCategory("word_packs");

		int totalCount = 0;
		int avaliableCount = 0;
		for (int i = 0; i < list.Count; i++)
		{
			LanneVik.InventoryItem item = list[i];

			totalCount++;
		
			if (MonoSingleton<InventoryItemManager>.Instance.GetPlayerOwnsInventoryItem(item))
			{
				avaliableCount++;
			}
		}

		// Counts every item in the word_packs category and those the player owns, e.g. 3 owned of
		// 10 fills the template with 3 and 10; an empty category gives 0 and 0.
		m_wordsAvailable.text = String.Format(TextManager.Get("HomeScreen.WordsUnlocked"), avaliableCount, totalCount);
	}

	private void SetupAvatar()
	{
		CharacterThemeAccessor character = MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter();
		
		// With nothing equipped, the previous sprite and animator state are left as they were.
		if (character != null)
		{
			m_avatarImage.sprite = character.m_characterPortrait;
			m_avatarImage.SetNativeSize();

			// Only this character turns the portrait animator on; every other character turns it
			// off.
			if (character.clientID == "UnicornCharacter")
			{
				m_vipPortraitAnimator.enabled = true;
			}
			else
			{
				m_vipPortraitAnimator.enabled = false;
			}
		}
	}
	
	protected override void Start()
	{
		base.Start();

		// The GDPR reminder must not overlap the interstitial, so when one is shown the reminder
		// waits for BootInterstitialClosed.
		m_crossPromoShown = CrossPromotionInterstitialPopup.TryShowBootPromotionInterstitial(BootInterstitialClosed);

		bool shownSpecialOffer = MonoSingleton<SpecialOfferManager>.Instance.TryShowSpecialOfferAtLocation("location_home_screen", false);
		
		
		GenerateCrossPromotion();

		if (!m_crossPromoShown)
		{
			MonoSingleton<GDPRManager>.Instance.TryShowGDPRReminder(false);
		}

		MonoSingleton<AudioManager>.Instance.Play(AudioClips.MENU_MUSIC, 1);
		
		bool skiddyCarPopUp = false;

		// Skipped on the first visit, after a special offer, or while any popup is open.
		if (s_started && !shownSpecialOffer && !PopupBase.IsTherePopupActive())
        {
			skiddyCarPopUp = SkiddyCarPopUpSubscriptions.CheckSkiddyCarShowPopUp();
		}

		// The subscription popup is the last fallback: checked only when no offer, no SkiddyCar
		// popup and no other popup is showing.
		if (!shownSpecialOffer && !skiddyCarPopUp && !PopupBase.IsTherePopupActive())
        {
			PopUpSubscription.CheckShouldShow();
		}

		DrawItSubscriptionManager.Instance.TryGiveVIPFreeCoins();
		
		// Set last so the first Start of the session still sees false above.
		s_started = true;
	}


	protected override void OnDestroy()
	{
		CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;
		UIEvents.ItemEquipped -= HandleItemEquipped;
		
		base.OnDestroy();
	}
	
	
	/// <summary>
	/// Equipping can change both the avatar and the set of owned word packs, so both are rebuilt.
	/// </summary>
	private void HandleItemEquipped(InventoryItemAccessor itemInfo)
	{
		SetupAvatar();
		SetupPackData();
	}


	private void HandleCurrencyUpdated(int newValue)
	{
		ConfigureGatcha();
	}


	private void ConfigureGatcha()
	{
		if (WordPacksScreen.HasEnoughItemsForGatcha())
		{
			m_gatchaAnimator.gameObject.SetActive(true);
			
			DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
			
			int purchasedGatchaCount = SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);

			// Past the end of the cost table the last cost repeats, e.g. 3 costs and 5 bought
			// gives index 2.
			purchasedGatchaCount = Mathf.Min(purchasedGatchaCount, gameSettings.gatchaSettings.costs.Length - 1);
			
			int balance = MonoSingleton<BankManager>.Instance.GetCurrencyBalance("coin");
			int cost = gameSettings.gatchaSettings.costs[purchasedGatchaCount];

			// Affordable shows the available animation, with the sheen hidden while the gatcha
			// FTUE plays.
			if (balance >= cost)
			{
				m_gatchaAnimator.PlayAnimation(ANIM_GATCHAAVAILABLE);
				
				if (m_sheen)
				{
					m_sheen.SetActive(!m_gachaFTUE.IsPlaying());
				}
			}
			else if (m_gatchCost != null)
			{
				// Shows the shortfall, e.g. balance 40 and cost 100 displays 60.
				m_gatchCost.text = (cost - balance).ToString();
			}
		}
		else
		{
			// Without enough word-pack items the whole gatcha button is hidden.
			m_gatchaAnimator.gameObject.SetActive(false);
		}
	}
	

	public void OnStartPressed()
	{
		MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
		DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.FINDING_PLAYERS_SCREEN);
	}
	
	
	public void OnSettingsPressed()
	{
		MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
		Dispatcher.SendEvent("settings_pressed");
		PopupBase.ShowPopup<PopUpSettings>("Prefabs/Popups/PopUpSettings");
	}


	public void OnUsernameEditEnd(String name)
	{
		// The name is read from m_textInput, not from the passed argument.
		string text = m_textInput.text;
		
		if (!string.IsNullOrEmpty(text))
		{
			SaveDataManager.SetString("PLAYER_NAME", text);
			Dispatcher.SendEvent("username_changed", "name_to", m_textInput.text);
		}
		else
		//if the user entered a blank text, revert back to previous name
		{
			// Blank input restores the saved name into both the label and the field.
			text = SaveDataManager.GetString("PLAYER_NAME", string.Empty);
			m_userName.text = text;
			m_inputField.text = text;
		}
	}


	public void OnUsernameEdit(String name)
	{
		MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.ENTER_TEXT);
	}



	void BootInterstitialClosed()
	{
		MonoSingleton<GDPRManager>.Instance.TryShowGDPRReminder(false);
	}


	public void OnCharacterPressed()
	{
		MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
		DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.CUSTOMISATION_SCREEN);
	}


	private void GenerateCrossPromotion()
	{
		//Generate the featured spot and if not, try the ambient spot
		bool canShowFeatured = MonoSingleton<CrossPromotionManager>.Instance.CanShowCrossPromotionAtLocation(CrossPromotionLocations.FEATURED);
		
		//Featured promos get instantiated into a different location
		if (m_crossPromoFeatureModel && canShowFeatured)
		{
			// The featured promo gets an empty visual dependency list, the ambient one gets null.
			List<CrossPromotion.VisualDependency> visualRequirements = new List<CrossPromotion.VisualDependency>();

			GameObject gO = Instantiate(m_crossPromoFeatureModel, m_crossPromoFeatureContainer.transform);
			CrossPromotionAmbient newAmbient = gO.GetComponent<CrossPromotionAmbient>();
			newAmbient.Init(CrossPromotionLocations.FEATURED, CROSS_PROMOLOCATION_FEATURE, visualRequirements);
		}
		else
		{
			bool canShowAmbient = MonoSingleton<CrossPromotionManager>.Instance.CanShowCrossPromotionAtLocation(CrossPromotionLocations.AMBIENT);

			if (m_crossPromoAmbientModel && canShowAmbient)
			{
				GameObject gO = Instantiate(m_crossPromoAmbientModel, m_crossPromoAmbientContainer.transform);
				CrossPromotionAmbient newAmbient = gO.GetComponent<CrossPromotionAmbient>();
				newAmbient.Init(CrossPromotionLocations.AMBIENT, CROSS_PROMOLOCATION, null);
			}
		}
	}
	

	public void OnGatchaPressed()
	{
		DrawItServerObject.DrawItGameSettings gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
		
		// Repeats the cost lookup from ConfigureGatcha so the check uses the current balance and
		// purchase count.
		int purchasedGatchaCount = SaveDataManager.GetInt("GATCHAS_PURCHASED", 0);

		purchasedGatchaCount = Mathf.Min(purchasedGatchaCount, gameSettings.gatchaSettings.costs.Length - 1);
		
		int balance = MonoSingleton<BankManager>.Instance.GetCurrencyBalance("coin");
		int cost = gameSettings.gatchaSettings.costs[purchasedGatchaCount];
		
		if (balance >= cost)
		{
			// Clears this saved flag before moving to the gatcha screen.
			SaveDataManager.SetInt("GACHA_HOME_SCREEN_AFFORD", 0);
			DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.GATCH_SCREEN);
		}
		else
		{
			PopupBase.ShowPopup<PopupNotEnoughCoinsForGatcha>("Prefabs/Popups/PopupNotEnoughCoinsForGatcha");
		}

		// The confirm sound plays whether the player could afford the gatcha or not.
		MonoSingleton<AudioManager>.Instance.PlayOneShot(AudioClips.AUDIO_SFX_CONFIRM);
	}
}
