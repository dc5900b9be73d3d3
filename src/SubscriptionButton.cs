/*
 * Shows or hides its game object as a subscription entry point, re-checking visibility when
 * products are fetched or game settings update. It is visible only while subscriptions are
 * enabled, none has been purchased, and enough days have passed since install. Pressing it logs an
 * analytics event, plays a confirm sound and opens the subscription popup.
 */
using Core.Events;
using Core.Utils;
using Evrario.Utils;

public class SubscriptionButton : BaseBehaviour
{
	// CONSTS ----
	const string BUTTON_POSITIVE = "BUTTON_POSITIVE";
	
	// MEMBERS ---
	[UnityEngine.SerializeField] private string m_location;

	protected override void Awake()
	{
		base.Awake();

		// Both handlers are removed again in OnDestroy, so they do not fire on a destroyed object.
		MarketEvents.ProductsFetched += HandleProductsFetched;
		EvrarioEvents.GameSettingsUpdated += HandleGameSettingsReceived;

		// Set visibility right away instead of waiting for the first event.
		UpdateVisibility();		
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		MarketEvents.ProductsFetched -= HandleProductsFetched;
		EvrarioEvents.GameSettingsUpdated -= HandleGameSettingsReceived;
	}

	void HandleProductsFetched()
	{
		UpdateVisibility();
	}

	void HandleGameSettingsReceived()
	{
		UpdateVisibility();
	}

	// Private -----

	void UpdateVisibility()
	{
		LanneVik.GameSettings gameSettings = MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings();

		bool subscriptionsEnabled = MonoSingleton<Evrario.Market.SubscriptionManager>.Instance.GetSubscriptionEnabled();
		bool subscriptionsPurchased = MonoSingleton<Evrario.Market.ProductManager>.Instance.HasPurchasedSubscription();

		// With a setting of 3, three days since install passes and two does not.
		bool showAfterXDays = MonoSingleton<UseStatsManager>.Instance.NumberOfDaysSinceInstallIgnoringTime() >= gameSettings.subscriptionSettings.showSubscriptionButtonAfterXDays;

		// Deactivating does not call OnDestroy, so the handlers stay subscribed and a later event
		// can show the button again.
		gameObject.SetActive(subscriptionsEnabled && !subscriptionsPurchased && showAfterXDays);
	}

	// PUBLIC ------

    public void OnSubscriptionsPressed()
    {
		// analytics
		Core.Analytics.Dispatcher.SendEvent("vip_pressed", "location", m_location);

		// audio
		MonoSingleton<Core.Audio.AudioManager>.Instance.PlayOneShot("AUDIO_SFX_CONFIRM", 2, 1.0f);
        
        // show popup
        PopupBase.ShowPopup<PopUpSubscription>("Prefabs/PopUps/PopUpSubscription", null);
    }
}
