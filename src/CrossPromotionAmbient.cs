/*
 * Shows the title of the promotion found for a location. It sends analytics tagged with the
 * caller's location name when shown and when pressed, and a press also opens the store link.
 */
using System.Collections.Generic;
using Core.Analytics;
using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionAmbient : MonoBehaviour
{
    [SerializeField] private Text m_title;

    private CrossPromotion m_promotion;
    private string m_analyticsLocation;

    public void Init(CrossPromotionLocations location, string analyticsLocation, List<CrossPromotion.VisualDependency> visualDependencies)
    {
        // Init expects a promotion to exist for this location, because GetPromotion returns null
        // when none matches.
        m_promotion = MonoSingleton<CrossPromotionManager>.Instance.GetPromotion(location);
        m_analyticsLocation = analyticsLocation;
        m_title.text = m_promotion.title;
        Dispatcher.SendEvent("cross_promo_shown", "location", analyticsLocation);
    }

    public void OnPressed()
    {
        Dispatcher.SendEvent("cross_promo_pressed", "location", m_analyticsLocation);
        Application.OpenURL(m_promotion.storeURL);
    }
}
