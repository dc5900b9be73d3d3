/*
 * Shows the subscription offer popup and decides when it should open by itself. CheckShouldShow
 * runs CheckCanShowRequirement and, if it passes, ShowSubPopup opens the prefab and records the
 * showing in save data and in the static session flag. While the popup is open, Awake fills the
 * price text and turns banner ads off. Start reorders the feature list from a settings index.
 * CommonClose runs on every close path and restores the banner ads to the state Awake saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LanneVik;

using Evrario;
using Evrario.Market;
using Core.Ads;
using Core.Analytics;
using Core.Audio;
using Core.Localisation;
using Core.Utils;

public class PopUpSubscription : PopupBase {

	const string BUTTON_POSITIVE = "BUTTON_POSITIVE";
	public const string PREFAB_NAME = "Prefabs/PopUps/PopUpSubscription";


	[SerializeField] private Text m_priceString;
	[SerializeField] private Text m_smallPrint;
	[SerializeField] private VerticalLayoutGroup m_listItems;
	[SerializeField] private Text m_termsAndPrivacyLink;

	/// <summary>
	/// Static, so it is shared by all instances and outlives any one popup; ShowSubPopup sets it
	/// and CheckCanShowRequirement reads it, which limits the automatic popup to one showing per
	/// run.
	/// </summary>
	protected static bool s_shownThisSession = false;

	/// <summary>
	/// Holds the banner state from before the popup opened, so CommonClose can restore it rather
	/// than simply turning banners back on.
	/// </summary>
	bool m_areBannerAdsEnabled;

	protected override void Awake(){
		base.Awake();

		GameSettings gameSettings = GameSettingsManager.Instance.GetGameSettings();
		Product product = ProductManager.Instance.GetProductWithClientID( ProductManager.Instance.GetSubscriptionProductID() );
		// The localised format string takes the trial length as argument 0 and the store's
		// localised price as argument 1.
		m_priceString.text = (string.Format (TextManager.Get ("SubscriptionPopup.SmallButtonText"), gameSettings.subscriptionSettings.trialPeriodLength, product.localizedPrice));
		m_smallPrint.text = TextManager.Get ("SubscriptionPopup.SmallPrintAndroid");

		m_areBannerAdsEnabled = AdsManager.Instance.AreBannerAdsEnabled ();
		AdsManager.Instance.EnableBannerAds (false);

		UIEvents.SendSubscriptionOpened ();
	}

	protected override void Start(){
		base.Start();

		GameSettings gameSettings = GameSettingsManager.Instance.GetGameSettings();

		// Starts as the identity order 0..childCount-1; it is used unchanged when listOrder does
		// not pick an entry.
		List<int> Iorder = new List<int>();
		if(m_listItems!=null){

			for (int i = 0; i < m_listItems.transform.childCount; i++) {
				Iorder.Add (i);
			}

			var combinations = new Combinations();

			var chosenOrder = Iorder.ToArray();
			var results = combinations.GetPer (Iorder.ToArray());
			// listOrder only picks an array when it is below the number of arrays from GetPer, so
			// an out-of-range setting keeps the original order instead of throwing.
			if (gameSettings.subscriptionSettings.listOrder < results.Count) {
				chosenOrder = results [gameSettings.subscriptionSettings.listOrder];
			}

			// move it so we can re-arrange the children
			Transform[] childTransform = new Transform[m_listItems.transform.childCount];
			for (int i = 0; i < m_listItems.transform.childCount; i++) {
				childTransform [i] = m_listItems.transform.GetChild (i);
			}
			// re-arrange
			for (int i = 0; i < m_listItems.transform.childCount; i++) {
				// chosenOrder[i] is the sibling index asked for the child that started at position
				// i; with chosenOrder {2,0,1}, child 0 is moved to index 2 first.
				childTransform [i].SetSiblingIndex (chosenOrder[i]);
			}

		}

		if (m_termsAndPrivacyLink != null) {
			m_termsAndPrivacyLink.text = (TextManager.Get ("SubscriptionPopup.PrivacyPolicy") + ", " + TextManager.Get ("SubscriptionPopup.TermsOfUse") + " >");
		}
	}

	void CommonClose(){
		UIEvents.SendSubscriptionClosed ();
		Close();
		AdsManager.Instance.EnableBannerAds (m_areBannerAdsEnabled);
	}

	public void OnClosePressed(){
		AudioManager.Instance.PlayOneShot( "AUDIO_SFX_NOT_NOW" );
		CommonClose ();
	}

	public void OnSubscribePressed(){
		AudioManager.Instance.PlayOneShot( "AUDIO_SFX_CONFIRM" );

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PopupBase.ShowPopup<PopupNoConnection>( "Prefabs/PopUps/PopUpNoConnection" );
			return;
		}

		ProductManager.Instance.BuyProduct( ProductManager.Instance.GetSubscriptionProductID(), OnPurchasedSubscription );
	}


	/// <summary>
	/// Any result other than SUCCESS returns at once and leaves the popup open, so the player can
	/// retry or close it.
	/// </summary>
	void OnPurchasedSubscription( Product product, ProductManager.PurchaseResult result ){
		
		if (result != ProductManager.PurchaseResult.SUCCESS) {
			return;
		}

		CommonClose ();
	}

	public void OnPrivacyAndTermsPressed(){
		AudioManager.Instance.PlayOneShot( "AUDIO_SFX_CONFIRM" );
		GameSettings gameSettings = GameSettingsManager.Instance.GetGameSettings();
		Application.OpenURL (gameSettings.subscriptionSettings.privacyAndTermsLink);
	}

	/// <summary>
	/// Example with bootsUntilShow 3 and loopBootsUntilShow true: at 6 sessions, 6 &gt;= 3 and 6 %
	/// 3 == 0, so it repeats; at 7 it does not. With bootsUntilShow 0 the modulo is skipped, and
	/// only loopBootsUntilShow decides the repeat.
	/// </summary>
	protected static bool CheckCanShowRequirement(){

		GameSettings gameSettings = GameSettingsManager.Instance.GetGameSettings();

		// check first if we've seen the subscription this session
		if (s_shownThisSession) {
			return false;
		}
		if (!SubscriptionManager.Instance.GetSubscriptionEnabled ()) {
			return false;
		}

		int score = UseStatsManager.Instance.GetNumberOfSessions ();
		bool hasShownOnce = SaveDataManager.GetBool ("shown_on_boot", false);
		bool purchasedSubscription = ProductManager.Instance.HasPurchasedSubscription ();
		bool scoreConditionSatisfied = score >= gameSettings.subscriptionSettings.bootsUntilShow;
		bool loopConditionSatisfied = true;
		if (gameSettings.subscriptionSettings.bootsUntilShow > 0) {
			loopConditionSatisfied = (score % gameSettings.subscriptionSettings.bootsUntilShow == 0);
		}
		loopConditionSatisfied = loopConditionSatisfied && gameSettings.subscriptionSettings.loopBootsUntilShow;
		bool daysConditionSatisfied = UseStatsManager.Instance.NumberOfDaysSinceInstallIgnoringTime () >= gameSettings.subscriptionSettings.showSubscriptionButtonAfterXDays;

		// The first showing needs no loop match, because shown_on_boot is still false. Later
		// showings need the loop condition. Every showing also needs no purchase, enough sessions
		// and enough days since install.
		if (!hasShownOnce || loopConditionSatisfied) {
			if (!purchasedSubscription && scoreConditionSatisfied && daysConditionSatisfied) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Sets the persistent shown_on_boot flag, the auto-show counter and the session flag, which
	/// together stop further automatic showings.
	/// </summary>
	protected static void ShowSubPopup(){
		Dispatcher.SendEvent( "vip_shown" );
		PopupBase.ShowPopup<PopUpSubscription>( PREFAB_NAME);
		SaveDataManager.SetBool ("shown_on_boot", true);
		int numberOfTimesShown = SaveDataManager.GetInt (BucketSubscriptions.TIMES_SHOWN_AUTO, 0);
		SaveDataManager.SetInt( BucketSubscriptions.TIMES_SHOWN_AUTO, ++numberOfTimesShown ); 
		s_shownThisSession = true;
	}

	public static bool CheckShouldShow() {
		if (CheckCanShowRequirement ()) {
			ShowSubPopup ();
			return true;
		}
		return false;
	}
}
