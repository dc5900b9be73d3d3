/*
 * Requests the cross promotion list from the server when the singleton initialises, and keeps the
 * last parsed list so callers can look up a promotion by location.
 */
using System.Collections.Generic;
using Core.Utils;
using Evrario;
using UnityEngine;

public class CrossPromotionManager : MonoSingleton<CrossPromotionManager>
{
    private const string TYPE = "cross_promotion";
    private const string ENDPOINT = "drawit/crosspromotion";

    private readonly List<CrossPromotion> m_promotions = new List<CrossPromotion>();

    protected override void Init()
    {
        ServerObjectFactory.RegisterType<CrossPromotion>(TYPE);

        MonoSingleton<Server>.Instance.QueueRequest(new Request { endpoint = ENDPOINT, cacheToDisk = true }, null,
            error => Debug.Log("Cross promotions not fetched"), Parse, Parse, 0);
    }

    private void Parse(ResponseObjectHandler objHandler)
    {
        // Each parse replaces the whole list rather than appending to it, so a later response
        // fully supersedes an earlier one.
        m_promotions.Clear();
        for (int i = 0; i < objHandler.GetNumHits(); i++)
        {
            m_promotions.Add(objHandler.GetHitFromIndex<CrossPromotion>(i));
        }
    }

    public CrossPromotion GetPromotion(CrossPromotionLocations location)
    {
        // Matches the enum name exactly, so INTERSTITIAL needs the location "INTERSTITIAL"; the
        // first match wins.
        return m_promotions.Find(p => p.location == location.ToString());
    }

    public bool CanShowCrossPromotionAtLocation(CrossPromotionLocations location)
    {
        // Both network reachability and a matching promotion are required before a promotion can
        // be shown.
        return Application.internetReachability != NetworkReachability.NotReachable && GetPromotion(location) != null;
    }
}
