/*
 * Static events for XP being given and for the XP bar finishing its fill. Each Send method raises
 * its event only when there are subscribers, so sending with none attached does nothing.
 */
using System;

namespace Core.XP
{
    public static class XPSystemEvents
    {
        public static event Action<int> XPGiven;
        public static event Action<bool> XPBarFinishedFilling;

        public static void SendXPGiven(int xp)
        {
            if (XPGiven != null)
            {
                XPGiven(xp);
            }
        }

        public static void SendXPBarFinishedFilling(bool goingToResults)
        {
            if (XPBarFinishedFilling != null)
            {
                XPBarFinishedFilling(goingToResults);
            }
        }
    }
}
