// Stand-in for UnityEngine.Analytics (Unity Analytics): plain replacement so the app's code runs outside Unity.
// Custom events are recorded and logged instead of sent.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        InvalidData
    }

    public static class Analytics
    {
        /// <summary>The events sent since the last Host.Reset: name and a copy of the data.</summary>
        public static List<KeyValuePair<string, Dictionary<string, object>>> SentEvents { get; } =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>Records the event and logs "Analytics: name {key=value, ...}".</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            Dictionary<string, object> data = eventData == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(eventData);
            SentEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            string pairs = string.Join(", ", data.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Debug.Log("Analytics: " + customEventName + " {" + pairs + "}");
            return AnalyticsResult.Ok;
        }

        internal static void Reset()
        {
            SentEvents.Clear();
        }
    }
}
