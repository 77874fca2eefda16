// Stand-in for the Google Universal Analytics plug-in: a hit is printed, not sent. Not the real
// plug-in.
using UnityEngine;

public class GoogleUniversalAnalytics
{
	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		Debug.Log("Analytics: event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + eventValue);
	}
}

public static class Analytics
{
	public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}
