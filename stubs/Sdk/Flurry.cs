// Stand-in for the Flurry analytics plugins (FlurryAndroid, FlurryIOS): each call is a "[Flurry] ..." log line.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static class FlurryLog
{
	public static void Write(string text)
	{
		Debug.Log("[Flurry] " + text);
	}

	public static void Event(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		StringBuilder sb = new StringBuilder("logEvent ").Append(eventName);
		if (isTimed)
			sb.Append(" (timed)");
		if (parameters != null)
			foreach (KeyValuePair<string, string> p in parameters)
				sb.Append(' ').Append(p.Key).Append('=').Append(p.Value);
		Write(sb.ToString());
	}
}

public class FlurryAndroid
{
	public static void onStartSession(string apiKey) { FlurryLog.Write("onStartSession " + apiKey); }

	public static void onEndSession() { FlurryLog.Write("onEndSession"); }

	public static void logEvent(string eventName, bool isTimed) { FlurryLog.Event(eventName, null, isTimed); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { FlurryLog.Event(eventName, parameters, isTimed); }

	public static void endTimedEvent(string eventName) { FlurryLog.Write("endTimedEvent " + eventName); }
}

public class FlurryIOS
{
	public static void onStartSession(string apiKey) { FlurryLog.Write("onStartSession " + apiKey); }

	public static void onEndSession() { FlurryLog.Write("onEndSession"); }

	public static void logEvent(string eventName, bool isTimed) { FlurryLog.Event(eventName, null, isTimed); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { FlurryLog.Event(eventName, parameters, isTimed); }

	public static void endTimedEvent(string eventName) { FlurryLog.Write("endTimedEvent " + eventName); }
}
