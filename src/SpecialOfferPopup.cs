/*
 * Shows a special offer popup and records, per offer, how often and when it was shown. Initialise
 * must run before OnCTAPressed, because it stores the offer whose product code is bought. A
 * purchase result always raises an analytics event; only a successful purchase reports back to the
 * caller and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using LanneVik;

using Evrario;
using Evrario.Market;
using Core.Analytics;
using Core.Audio;
using Core.Utils;


public class SpecialOfferPopup : PopupBase {

	public const string PREFAB_NAME = "Prefabs/Popups/SpecialOfferPopup";

	[SerializeField] Text m_titleText;
	[SerializeField] Text m_subtitleText;
	[SerializeField] Text m_bodyText;
	[SerializeField] Text m_offerText;
	[SerializeField] Text m_offerDescriptorText;
	[SerializeField] Text m_cbaButtonText;
	[SerializeField] RawImage m_mainImage;
	ProductSpecialOffer m_specialOffer;
	
	/// <summary>
	/// Writes a global last-offer time and per-objectID values: show count, time, boot count and
	/// session count at this showing. These are stored before any UI is filled.
	/// </summary>
	public void Initialise(ProductSpecialOffer specialOffer, Texture2D texture){
		SaveDataManager.SetLong ("last_offer_time", (Core.Utils.Date.GetEpochTimeMills()));
		int shownCount = SaveDataManager.GetInt ("repeat_shown_count", specialOffer.objectID, 0);
		SaveDataManager.SetInt ("repeat_shown_count", specialOffer.objectID, shownCount + 1);

		long lastTime = Core.Utils.Date.GetEpochTimeMills();
		SaveDataManager.SetLong ("repeat_cooldown_last_shown_time", specialOffer.objectID, lastTime);

		int boots = UseStatsManager.Instance.GetNumberOfBoots ();
		SaveDataManager.SetInt ("repeat_cooldown_boots_at_last_shown", specialOffer.objectID, boots);

		int sessions = UseStatsManager.Instance.GetNumberOfSessions ();
		SaveDataManager.SetInt ("repeat_cooldown_sessions_at_last_shown", specialOffer.objectID, sessions);

		Dispatcher.SendEvent ("special_offer_popup", "product_id", specialOffer.productCode);

		m_specialOffer = specialOffer;
		m_titleText.text = specialOffer.title;
		m_subtitleText.text = specialOffer.subtitle;
		m_bodyText.text = specialOffer.body;

		// Without an old product code, the old-price text and its descriptor are hidden. If the
		// code is set but the product is not found, both stay visible with their prefab text.
		if (string.IsNullOrEmpty (specialOffer.oldProductCode)) {
			m_offerText.gameObject.SetActive (false);
			m_offerDescriptorText.gameObject.SetActive (false);
		} else {
			Product oldProduct = ProductManager.Instance.GetProductFromProductCode (specialOffer.oldProductCode);
			if (oldProduct != null) {
				m_offerText.text = oldProduct.localizedPrice;
				m_offerDescriptorText.text = specialOffer.previousPricingDescriptor;
			}
		}

		Product newProduct = ProductManager.Instance.GetProductFromProductCode (specialOffer.productCode);

		if (newProduct != null) {
			// Button text is the descriptor, a space and the localised price; if the product is
			// not found, the prefab text is kept.
			m_cbaButtonText.text = specialOffer.currentPricingDescriptor + " " + newProduct.localizedPrice;
		}
			
		if (texture != null) {
			m_mainImage.texture = texture;
		}
	}

	public void OnCTAPressed() {
		AudioManager.Instance.PlayOneShot( "AUDIO_SFX_CONFIRM" );
		if(Application.internetReachability == NetworkReachability.NotReachable){
			PopupBase.ShowPopup<PopupNoConnection>( "Prefabs/PopUps/PopUpNoConnection" );
			return;
		}
		ProductManager.Instance.BuyProduct( m_specialOffer.productCode, ProductPurchased );
	}

	public void OnClosePressed() {
		AudioManager.Instance.PlayOneShot( "AUDIO_SFX_NOT_NOW" );
		Close();
	}
	
	/// <summary>
	/// The purchase event is sent for every result, failures included; only SUCCESS calls the
	/// callback with 1 and closes.
	/// </summary>
	void ProductPurchased(Product product, ProductManager.PurchaseResult result){
		
		if(result == ProductManager.PurchaseResult.SUCCESS){
			// CALL THE CALLBACK, 1 is success
			m_callback(1);
			Close();
		}
		SpecialOfferEvents.SendSpecialOfferPurchased(product, result);
	}

}
