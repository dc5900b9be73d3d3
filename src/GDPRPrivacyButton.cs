/*
 * Shows a privacy button only when the GDPR manager reports one-tap mode, and opens the privacy
 * popup when it is pressed.
 */
using Core.Utils;
using UI.Popups;
using Core.GDPR;


public class GDPRPrivacyButton : BaseBehaviour
{
	public GDPRPrivacyButton() 
	{

	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.SetActive(MonoSingleton<GDPRManager>.Instance.IsGDPROneTap());
	}

	public void OnPrivacyButtonPressed()
	{
		PopupBase.ShowPopup<PopUpGDPRPrivacy>("Prefabs/Popups/PopUpGDPRPrivacy");
	}
}
