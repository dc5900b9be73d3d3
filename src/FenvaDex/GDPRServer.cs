/*
 * Records a user's consent choice by sending one consent element through GDPR.Update. The element
 * holds the version as its consent ID, a "consented" or "refused" status, and the device time.
 * Both public methods share one private sender, so privacy-policy and GDPR agreement produce
 * identical records. On success it only writes a log message.
 */
namespace FenvaDex
{
    using System.Collections;
    using Core.Debugging;
    using Core.Utils;
    using EvrarioRequests;
	using Evrario;
	using UnityEngine;

	public class GDPRServer : BaseServer
    {
        public GDPRServer(RequestBaseBehaviour myDelegateCreate = null) : base(myDelegateCreate)
        {
        }

        private void SendUpdatedGDPRAgreed(string version, bool agreed, long time)
        {
            Debugger.Log("gdpr (" + version + ") agreed: " + agreed + ", at time: " + time, Debugger.Severity.MESSAGE, Debugger.Channel.GDPR);

            LanneVik.GDPRConsentRecord.Element gdprElement = new LanneVik.GDPRConsentRecord.Element
            {
                consentID = version,
                status = agreed ? "consented" : "refused",
                deviceTime = time,
            };

			GDPR.GDPROptions options = new GDPR.GDPROptions(new[] { gdprElement });

            // The error handler is passed first and the success handler second.
            GDPR.Update(options, GDPRError, GDPRSuccess);
        }

        public void UpdatePrivacyPolicyAgreed(string version, bool agreed, long time)
        {
            SendUpdatedGDPRAgreed(version, agreed, time);
        }

        public void UpdateGDPRAgreed(string version, bool agreed, long time)
        {
            SendUpdatedGDPRAgreed(version, agreed, time);
        }

        private void GDPRSuccess(ResponseObjectHandler response)
        {
            Debugger.Log("GDPRSuccess", Debugger.Severity.MESSAGE, Debugger.Channel.GDPR);
        }

        private void GDPRError(Hashtable error)
        {
        }
    }
}
