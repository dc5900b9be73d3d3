/*
 * A boot interstitial guarded by a static flag, so only the first call in a run can show it, and
 * only if CrossPromotionManager says it can. Closing it with the button or the back key runs the
 * caller's callback and destroys the popup.
 */
using System;
using Core.Utils;

public class CrossPromotionInterstitialPopup : PopupBase
{
    public const string PREFAB_NAME = "Prefabs/PopUps/CrossPromotionInterstitialPopup";
    private const string ANALYTICS_LOCATION = "boot_interstitial";

    private static bool s_tried;

    public static bool TryShowBootPromotionInterstitial(Action closedCallback)
    {
        if (s_tried)
        {
            return false;
        }
        s_tried = true;
        if (!MonoSingleton<CrossPromotionManager>.Instance.CanShowCrossPromotionAtLocation(CrossPromotionLocations.INTERSTITIAL))
        {
            return false;
        }
        // The popup's int result is ignored; closedCallback runs with no arguments.
        CrossPromotionInterstitialPopup popup = ShowPopup<CrossPromotionInterstitialPopup>(PREFAB_NAME, result => closedCallback());
        popup.GetComponent<CrossPromotionAmbient>().Init(CrossPromotionLocations.INTERSTITIAL, ANALYTICS_LOCATION, null);
        return true;
    }

    public void OnClosePressed()
    {
        m_callback(0);
        Close();
    }

    protected override void OnBackPressed()
    {
        OnClosePressed();
    }
}
