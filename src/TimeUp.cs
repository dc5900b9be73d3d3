/*
 * Shows the time-up screen with the equipped character's unlock sprite. When its animation reaches
 * the results event, it either goes straight to the results screen or first tries an interstitial
 * ad. During an ad, a blocker appears after one second. The ad-finished callback and the blocker's
 * continue button both lead to results.
 */
using Core.Ads;
using Core.Localisation;
using Core.Utils;
using DrawItServerObject;
using UnityEngine;
using UnityEngine.UI;

public class TimeUp : BaseBehaviour
{
    [SerializeField]
    private Image m_image;

    [SerializeField]
    private GameObject m_interstitialBlocker;

    protected override void Awake()
    {
        base.Awake();
        CharacterThemeAccessor currentThemeObj = MonoSingleton<DrawItThemeUtils>.Instance.GetCurrentlyEquippedCharacter();
        // With no equipped character, the image keeps whatever sprite it already had.
        if (currentThemeObj != null)
        {
            m_image.sprite = currentThemeObj.m_characterUnlock;
            // Resizes the image to the new sprite's own pixel size.
            m_image.SetNativeSize();
        }
    }

    public void AnimEventTriggerResults()
    {
        //Check if we should show an interstitial.
        if (AdsManager.Instance.TryToShowInterstitial("before_results", BeforeResultInterstitialFinished))
        {
            //We are showing an ad. Show the blocker after a short delay.
            StartCoroutine(ShowInterstitialBlock());
        }
        else
        {
            DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
        }
    }

    private System.Collections.IEnumerator ShowInterstitialBlock()
    {
        yield return new WaitForSeconds(1.0f);
        m_interstitialBlocker.SetActive(true);
    }

    private void BeforeResultInterstitialFinished()
    {
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
    }

    /// <summary>
    /// Gives the blocker a way to reach results by itself, the same screen the ad-finished callback
    /// opens.
    /// </summary>
    public void OnInterstitialBlockContinuePressed()
    {
        DrawItScreenManager.ReplaceAllScreens(DrawItScreenManager.Screen.RESULTS_SCREEN);
    }
}
