/*
 * Writes analytics events to the Unity log as the event name followed by comma-separated
 * name=value pairs; both shorter overloads forward to the array overload.
 */
using UnityEngine;

namespace Core.Analytics
{
    public static class Dispatcher
    {
        public class Param
        {
            public readonly string name;
            public readonly object value;

            public Param(string name, object value)
            {
                this.name = name;
                this.value = value;
            }

            public override string ToString()
            {
                return name + "=" + value;
            }
        }

        public static void SendEvent(string eventName)
        {
            SendEvent(eventName, new Param[0]);
        }

        public static void SendEvent(string eventName, string paramName, object value)
        {
            SendEvent(eventName, new[] { new Param(paramName, value) });
        }

        public static void SendEvent(string eventName, Param[] parameters)
        {
            // SendEvent("x", "level", 3) logs "[Analytics] x level=3", using Param.ToString for
            // each pair; an empty array leaves only the name and a trailing space.
            Debug.Log("[Analytics] " + eventName + " " + string.Join(", ", parameters));
        }
    }
}
