// Stand-in for the analytics service: it sends nothing, it prints each event.
using UnityEngine;

public static class CustomAnalytics
{
	public static void logDesignEvent(string eventName) => Debug.Log("Analytics: " + eventName);
	public static void logLevelStarted(string mode, string key, string level) => Debug.Log("Analytics: level started " + level);
	public static void logLevelCompleted(string key, string level) => Debug.Log("Analytics: level completed " + level);
	public static void logLevelFailed(string key, string level) => Debug.Log("Analytics: level failed " + level);
}
