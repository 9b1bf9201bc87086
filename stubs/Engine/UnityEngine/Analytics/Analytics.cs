// Stand-in for UnityEngine.Analytics.Analytics: custom events printed as [analytics] NAME {json}.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) => CustomEvent(customEventName, new Dictionary<string, object>());

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("[analytics] " + customEventName + " " + JsonSerializer.Serialize(eventData ?? new Dictionary<string, object>()));
            return AnalyticsResult.Ok;
        }
    }
}
