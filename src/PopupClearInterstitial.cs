/*
 * A modal popup that freezes game time and mutes all audio while shown. After three real-time
 * seconds it swaps its loading indicator for a continue control. A static flag lets other code ask
 * whether it is up. Closing, by button or back press, restores volume and time scale, plays a
 * select sound, passes 0 to the callback and clears the flag.
 */
using System.Collections;
using Core.Utils;
using UnityEngine;

public class PopupClearInterstitial : PopupBase
{
    private const int POP_UP_CLOSED = 0;
    public const string PREFAB_NAME = "Prefabs/PopUps/ClearInterstitialPopup";
    private const string MENU_SELECT_SFX = "MENU_SELECT";

    [SerializeField] private GameObject m_loadingObject = null;
    [SerializeField] private GameObject m_continueObject = null;

    private static bool s_showing;

    public static bool IsShowing()
    {
        return s_showing;
    }

    protected override void Awake()
    {
        base.Awake();
        s_showing = true;
        // The coroutine starts in Awake, so the three-second wait begins as soon as the popup
        // exists.
        StartCoroutine(ShowContinue());
    }

    protected override void Start()
    {
        Time.timeScale = 0.0f;
        AudioListener.volume = 0.0f;
    }

    public void OnClosePressed()
    {
        // Volume is restored before the select sound plays, so that sound is audible.
        AudioListener.volume = 1.0f;
        Core.Audio.AudioManager.Instance.PlayOneShot(
            MENU_SELECT_SFX,
            Core.Audio.AudioCategory.Ui,
            1.0f);

        if (m_callback != null)
        {
            m_callback(POP_UP_CLOSED);
        }
        Time.timeScale = 1.0f;
        s_showing = false;
        Close();
    }

    IEnumerator ShowContinue()
    {
        // A real-time wait is required because Start sets timeScale to 0, and a scaled
        // WaitForSeconds would never finish.
        yield return new WaitForSecondsRealtime(3.0f);
        m_continueObject.SetActive(true);
        m_loadingObject.SetActive(false);
    }

    protected override void OnBackPressed()
    {
        // Back closes the popup even while the loading indicator is still showing.
        OnClosePressed();
    }
}
