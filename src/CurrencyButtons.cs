/*
 * Shows the player's coin and skip balances and drives the skip button's animations. Awake fills
 * the labels, subscribes to currency updates unless placed on the results screen, and picks the
 * animator from the high or normal skip button according to game settings. CanvasWidget uses
 * HideSkipTallyCount to toggle the tally and TryShowSkipFlash to flash the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;
using Core.Utils;
using LanneVik;

public class CurrencyButtons : BaseBehaviour
{

	private enum Location
	{
		HOME_SCREEN = 0x0,
		RESULTS_SCREEN = 0x1,
	}

	private const string ANIM_SKIPLOOP = "SkipLoop";
	private const string ANIM_SKIPFLASH = "SkipFlash";

	[SerializeField] Text m_coinsText;
    [SerializeField] GameObject m_skipButtonObject;
    [SerializeField] GameObject m_skipButtonObjectHigh;
    [SerializeField] GameObject m_keyButtonObject;
    [SerializeField] Text m_skipCurrencyValueText;
    [SerializeField] Text m_skipCurrencyValueHighText;
    [SerializeField] Text m_keyCurrencyValueText;

    [SerializeField] GameObject m_skipTallyHolder;
    [SerializeField] GameObject m_skipTallyHolderHigh;

	[SerializeField] Location m_location;

	private UIAnimator m_skipButtonAnim;
	protected override void Awake ()
	{
		base.Awake ();

        // On the results screen the labels are filled once and not refreshed; unsubscribing in
        // OnDestroy is harmless there, since removing a handler that was never added does nothing.
        if (m_location != Location.RESULTS_SCREEN)
        {
            Core.Events.CurrencyEvents.CurrencyUpdated += HandleCurrencyUpdated;
        }

		Configure();

        // Use the animator of the skip button in use
        var gameSettings = DrawItGameSettingsManager.Instance.GetGameSettings();
        // Prefers the high button when settings enable it and it is assigned, otherwise the normal
        // button; with neither, the animator stays null and both animation methods do nothing.
        if (gameSettings.gameplay.highClearSkipButtons && m_skipButtonObjectHigh != null)
        {
            m_skipButtonAnim = m_skipButtonObjectHigh.GetComponent<UIAnimator>();
        }
        else if (m_skipButtonObject != null)
        {
            m_skipButtonAnim = m_skipButtonObject.GetComponent<UIAnimator>();
        }
	}
    protected override void OnDestroy ()
	{
		base.OnDestroy ();
        Core.Events.CurrencyEvents.CurrencyUpdated -= HandleCurrencyUpdated;
	}
    void HandleCurrencyUpdated(int val)
    {
        Configure();
    }   
    void Configure()
	{
        if (m_coinsText != null)
        {
            int currency = Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("coin");
            m_coinsText.text = currency.ToString ();
        }


        if (m_keyButtonObject != null)
        {
           // The key button is hidden on every refresh.
           m_keyButtonObject.SetActive(false); 
        }

        if (m_skipCurrencyValueText != null)
        {
            m_skipCurrencyValueText.text = Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("skip").ToString();
        }

        if (m_skipCurrencyValueHighText != null)
        {
            m_skipCurrencyValueHighText.text = Core.Utils.MonoSingleton<Evrario.Market.BankManager>.Instance.GetCurrencyBalance("skip").ToString();
        }
	}

    /// <summary>
    /// The flag is a visibility value: true shows the tally and count labels, false hides them.
    /// </summary>
    public void HideSkipTallyCount(bool show)
    {
        if (m_skipCurrencyValueText)
        {
            m_skipCurrencyValueText.gameObject.SetActive(show);
        }
        
        if (m_skipCurrencyValueHighText)
        {
            m_skipCurrencyValueHighText.gameObject.SetActive(show);
        }

        if (m_skipTallyHolder != null)
        {
            m_skipTallyHolder.gameObject.SetActive(show);
        }

        if (m_skipTallyHolderHigh != null)
        {
            m_skipTallyHolderHigh.gameObject.SetActive(show);
        }
    }

	public void TryShowSkipFlash(){
		if(m_skipButtonAnim){
			m_skipButtonAnim.PlayAnimation(ANIM_SKIPFLASH);
		}
	}

    /// <summary>
    /// Passes itself as the completion callback, so each time the loop animation reports back it is
    /// played again.
    /// </summary>
    public void SkipButtonDefault()
    {
        if (m_skipButtonAnim)
        {
            m_skipButtonAnim.PlayAnimation(ANIM_SKIPLOOP, SkipButtonDefault);
        }
    }
}
