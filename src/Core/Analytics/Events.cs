/*
 * Names the consent-flow analytics events as lowercase string constants, so code sending these
 * events shares one spelling for each.
 */
namespace Core.Analytics
{
    public static class Events
    {
        public const string GDPR_AWESOME = "gdpr_awesome";
        public const string GDPR_COMPLETE = "gdpr_complete";
        public const string GDPR_CONSENT_GENERIC = "gdpr_consent_generic";
        public const string GDPR_CONSENT_GENERIC_CHANGED = "gdpr_consent_generic_changed";
        public const string GDPR_CONSENT_SETTINGS = "gdpr_consent_settings";
        public const string GDPR_CONSENT_SETTINGS_CHANGED = "gdpr_consent_settings_changed";
        public const string GDPR_INTERRUPTING_POPUP = "gdpr_interrupting_popup";
        public const string GDPR_LEARN_MORE = "gdpr_learn_more";
    }
}
