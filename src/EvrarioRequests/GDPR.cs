/*
 * Sends consent records to the server. GDPROptions puts its elements under the consents argument.
 * Update builds a POST to the gdpr endpoint, lets the options fill the request's args, and queues
 * it on the Server singleton with the options' group id and cache time-out.
 */
using System;
using System.Collections;
using Core.Utils;
using Evrario;
using LanneVik;

namespace EvrarioRequests
{
    public static class GDPR
    {
        public class GDPROptions : BaseOptions
        {
            private readonly GDPRConsentRecord.Element[] m_elements;

            public GDPROptions(GDPRConsentRecord.Element[] elements)
            {
                m_elements = elements;
            }

            public override void UpdateArgs(Hashtable args)
            {
                base.UpdateArgs(args);
                args["consents"] = m_elements;
            }
        }

        public static void Update(GDPROptions options, Action<Hashtable> errorCallback, Action<ResponseObjectHandler> successCallback)
        {
            var request = new Request
            {
                method = "POST",
                endpoint = "gdpr",
            };
            // The args must be filled before queueing so the request carries the consents.
            options.UpdateArgs(request.requestData.args);
            MonoSingleton<Server>.Instance.QueueRequest(request, options.requestGroupId, errorCallback, successCallback, null, options.cacheTimeOut);
        }
    }
}
