/*
 * Logs a message prefixed with its severity and channel number, for example "[MESSAGE 7] text" for
 * the GDPR channel.
 */
using UnityEngine;

namespace Core.Debugging
{
    public static class Debugger
    {
        public enum Severity
        {
            MESSAGE
        }

        public static class Channel
        {
            public const int GDPR = 7;
        }

        public static void Log(string message, Severity severity, int channel)
        {
            Debug.Log("[" + severity + " " + channel + "] " + message);
        }
    }
}
