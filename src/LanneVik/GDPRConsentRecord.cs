/*
 * One consent entry with an id, a status and a device time; GDPR.Update sends arrays of them.
 */
namespace LanneVik
{
    public class GDPRConsentRecord
    {
        public class Element
        {
            public string consentID;
            public string status;
            public long deviceTime;
        }
    }
}
