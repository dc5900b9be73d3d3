/*
 * Consent settings asset; version is the key under which Bootstrap and GDPRManager look up
 * agreement.
 */
using UnityEngine;

namespace Core.GDPR
{
    public class GDPRData : ScriptableObject
    {
        public string version;
        public string privacyPolicyVersion;
        public string titleKey;
        public string revokeConsentAndroidKey;
        public string revokeConsentIosKey;
    }
}
