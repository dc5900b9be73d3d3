using System.Collections.Generic;
using Core.Utils;
using Evrario;
using EvrarioRequests;
using UnityEngine;

public class CrossPromotionManager : MonoSingleton<CrossPromotionManager>
{
    private const string TYPE = "cross_promotion";
    private const string ENDPOINT = "drawit/crosspromotion";

    private readonly List<CrossPromotion> m_promotions = new List<CrossPromotion>();

    protected override void Init()
    {
        ServerObjectFactory.RegisterType<CrossPromotion>(TYPE);

        Request request = new Request
        {
            method = "GET",
            endpoint = ENDPOINT,
            cacheToDisk = true,
            hitCacheSearch = new CacheSearchCriteria { type = typeof(CrossPromotion), includeInServerResponse = false },
        };
        BaseOptions options = new BaseOptions();
        options.UpdateArgs(request.requestData.args);
        MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, error => Debug.Log("Cross promotions not fetched"), Parse, Parse, options.cacheTimeOut);
    }

    private void Parse(ResponseObjectHandler objHandler)
    {
        m_promotions.Clear();
        for (int i = 0; i < objHandler.GetNumHits(); i++)
        {
            m_promotions.Add(objHandler.GetHitFromIndex<CrossPromotion>(i));
        }
    }

    public CrossPromotion GetPromotion(CrossPromotionLocations location)
    {
        return m_promotions.Find(p => p.location == location.ToString());
    }

    public bool CanShowCrossPromotionAtLocation(CrossPromotionLocations location)
    {
        return Application.internetReachability != NetworkReachability.NotReachable && GetPromotion(location) != null;
    }
}
