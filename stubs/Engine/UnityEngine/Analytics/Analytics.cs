// Stand-in for UnityEngine.Analytics.Analytics: custom events printed as [analytics] NAME {json}.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("[analytics] " + customEventName + " " + JsonSerializer.Serialize(eventData));
        }
    }
}
