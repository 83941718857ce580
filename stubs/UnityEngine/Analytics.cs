// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): prints the event and its parameters.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" +
                string.Join(", ", eventData.Select(p => p.Key + "=" + System.Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
    }
}
