// Stand-in for the Unity engine: Unity Analytics' custom events, recorded and printed instead of sent. Headless; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }

	public static class AnalyticsEvent
	{
		/// <summary>Not Unity API: every event sent, in order (name and a copy of its data), for the host's tests.</summary>
		public static readonly List<KeyValuePair<string, IDictionary<string, object>>> recorded = new List<KeyValuePair<string, IDictionary<string, object>>>();

		/// <summary>Records the event and prints it as one line, such as "analytics: level_started {level_id=3, ...}".</summary>
		public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData = null)
		{
			var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			lock (recorded) recorded.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
			// Printed through EngineHost, not Debug.Log: the game turns error logs into analytics events.
			EngineHost.Log("analytics: " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)).Replace("\r", "").Replace("\n", " | ") + "}");
			return AnalyticsResult.Ok;
		}

		internal static void ResetState()
		{
			lock (recorded) recorded.Clear();
		}
	}
}
