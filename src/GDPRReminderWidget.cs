/*
 * Shows one reminder widget at a time on the screen canvas, built from a prefab, that closes
 * itself on a timer, on a privacy-button press, or whenever another popup opens. Show instantiates
 * it and sets the shared showing flag, and Config must then be called to start the optional timer.
 * Closing only plays the outro animation; the animation's finish callback is what destroys the
 * object and clears the flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;
using UI;
using System.Collections;
using UI.Popups;
using Core.Analytics;
using Core.GDPR;


public class GDPRReminderWidget : BaseBehaviour
{
	/// <summary>
	/// Shared across all instances, so Show refuses to create a second widget until the current one
	/// is destroyed.
	/// </summary>
	private static bool s_isShowing = false;
	private const string ANALYTIC_WIDGET = "widget";
	private const string ANIM_GDPRREMINDERWIDGETINTRO = "GDPRReminderWidgetIntro";
	private const string ANIM_GDPRREMINDERWIDGETOUTRO = "GDPRReminderWidgetOutro";

	public static string PREFAB_NAME = "Prefabs/Widgets/GDPRReminderWidget";

	[SerializeField]
	private UIAnimator m_anim;
	[SerializeField]
	private Button m_closeButton;

	private Coroutine m_autoCloseCoroutine;
	private float m_closeTime;

	public GDPRReminderWidget() 
	{
	}

	protected override void Awake()
	{
		Dispatcher.SendEvent(Events.GDPR_INTERRUPTING_POPUP, "name", ANALYTIC_WIDGET);
		base.Awake();
		UIEvents.PopUpOpening+=HandlePopUpOpening;
	}
	
	void HandlePopUpOpening()
	{
		ClosePopup();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		s_isShowing = false;
		UIEvents.PopUpOpening-=HandlePopUpOpening;
	}

	public static GDPRReminderWidget Show() 
	{
		GDPRReminderWidget newPopUp = null;
		// Returns null when a widget is already showing or the prefab fails to load, so callers
		// must check the result before calling Config.
		if(!s_isShowing)
		{
			GameObject prefab = Resources.Load(PREFAB_NAME) as GameObject;
			
			if (prefab != null)
			{
				GameObject popUpObject = GameObject.Instantiate(prefab, ScreenManager.Instance.GetCanvas().transform);
				popUpObject.transform.SetAsLastSibling();
				newPopUp = popUpObject.GetComponent<GDPRReminderWidget>();
				s_isShowing = true;
			}
		}

        return newPopUp;
	}

	public void Config(bool autoClose, float autoCloseTime)
	{
		m_closeTime = autoCloseTime;
		if(autoClose)
		{
			m_autoCloseCoroutine = StartCoroutine(AutoCloseAfterDelay());
		}
	}

	private IEnumerator AutoCloseAfterDelay()
	{
		yield return new WaitForSeconds(m_closeTime);
		ClosePopup();
	}

	public void OnPrivacyButtonPressed()
	{
		PopupBase.ShowPopup<PopUpGDPRPrivacy>("Prefabs/Popups/PopUpGDPRPrivacy");
		ClosePopup();
	}

	void OnCloseAnimFinished()
	{
		if(m_autoCloseCoroutine != null)
		{
			StopCoroutine(m_autoCloseCoroutine);
			m_autoCloseCoroutine = null;
		}
		s_isShowing = false;
		Destroy(gameObject);
	}

	public void ClosePopup()
	{
		m_anim.PlayAnimation(ANIM_GDPRREMINDERWIDGETOUTRO, OnCloseAnimFinished);
		// Blocks further presses while the outro plays, though the timer or the popup-opening
		// event can still call this again.
		m_closeButton.interactable = false;
	}
}
