/*
 * Game settings document read from server JSON. AddMappings ties JSON keys to the four top-level
 * sections, and the nested serialisable classes describe what each section holds.
 */
using System;

namespace LanneVik
{
    [Serializable]
    public class GameSettings : Evrario.ServerObjectDocument
    {
        public GDPRSettings gdpr;
        public PaletteGameSettings paletteGameSettings;
        public SubscriptionSettings subscriptionSettings;
        public XPSystemSettings xpSystemSettings;

        protected override void AddMappings()
        {
            // Calling the base keeps any mappings a parent class adds.
            base.AddMappings();
            // Each key must match the JSON name exactly; a missing or null section leaves its
            // field null. These section classes are not ServerObjectBase subclasses, so Convert
            // hands them to Json.NET's ToObject, which fills their fields and nested arrays by
            // name.
            AddMapping<GDPRSettings>("gdpr", () => gdpr);
            AddMapping<PaletteGameSettings>("paletteGameSettings", () => paletteGameSettings);
            AddMapping<SubscriptionSettings>("subscriptionSettings", () => subscriptionSettings);
            AddMapping<XPSystemSettings>("xpSystemSettings", () => xpSystemSettings);
        }

        [Serializable]
        public class GDPRSettings
        {
            public string privacyPolicyLink;
            public string reminderType;
            public float reminderAutoCloseSeconds;
        }

        [Serializable]
        public class PaletteGameSettings
        {
            public int changePaletteEveryXLevels;
        }

        [Serializable]
        public class SubscriptionSettings
        {
            public string productID;
            public int trialPeriodLength;
            public int listOrder;
            public int bootsUntilShow;
            public bool loopBootsUntilShow;
            public int showSubscriptionButtonAfterXDays;
            public string privacyAndTermsLink;
        }

        [Serializable]
        public class XPSystemSettings
        {
            public float xpModifier;
            public int forceFTUEAfterXLevels;
            public int videoForLevelUpXPRange;
            /// <summary>
            /// Both arrays are read by Json.NET too, element by element, into the nested classes
            /// below.
            /// </summary>
            public LevelSettings[] levels;
            public CustomiseSettings[] customiseSettings;

            [Serializable]
            public class LevelSettings
            {
                public int xpRequired;
                public CurrencyUnlocks currencyUnlocks;
            }

            [Serializable]
            public class CurrencyUnlocks
            {
                public int[] values;
            }

            [Serializable]
            public class CustomiseSettings
            {
                public string[] customiseCategories;
                public string customiseCategoriesLocalisationName;
            }
        }
    }
}
