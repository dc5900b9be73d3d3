/*
 * Named haptic presets. Triggering one writes a "[Haptics]" debug log line with the preset name,
 * and notes when the vibrate-if-unsupported fallback was asked for.
 */
using UnityEngine;

namespace Core.Utils
{
    public static class HapticFeedbackManager
    {
        public class Haptic
        {
            private readonly string m_name;

            public Haptic(string name)
            {
                m_name = name;
            }

            public void Trigger(bool vibrateIfUnsupported = true)
            {
                // Example: LIGHT_IMPACT_HAPTIC.Trigger(false) logs "[Haptics] light impact" with
                // no suffix.
                Debug.Log("[Haptics] " + m_name + (vibrateIfUnsupported ? " (vibrate if unsupported)" : ""));
            }
        }

        public static readonly Haptic HEAVY_IMPACT_HAPTIC = new Haptic("heavy impact");
        public static readonly Haptic LIGHT_IMPACT_HAPTIC = new Haptic("light impact");
    }
}
