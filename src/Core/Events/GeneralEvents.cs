/*
 * Sends a system back press to subscribers and then, whether or not any exist, to
 * PopupBase.BackPressed.
 */
using System;
using Core.Utils;

namespace Core.Events
{
    public static class GeneralEvents
    {
        public static event Action SystemBackPressed;

        public static void SendSystemBackPressed()
        {
            if (SystemBackPressed != null)
            {
                SystemBackPressed();
            }
            PopupBase.BackPressed();
        }
    }
}
