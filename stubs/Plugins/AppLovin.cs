// Stand-in for the AppLovin ad SDK: it serves a blank interstitial and fetches nothing. Its events
// reach the listener object by SendMessage("onAppLovinEventReceived", event) at the end of the
// frame, never inside the call that raised them. Not the real SDK.
using UnityEngine;

public static class AppLovin
{
	static string listener = string.Empty;
	static bool preloaded;
	static bool showing;

	/// <summary>
	/// How many interstitials were shown since the world was reset.
	/// </summary>
	public static int ShownCount { get; private set; }

	/// <summary>
	/// Set by the host: the network has no ad to give, so a preload fails and the listener is told
	/// LOADINTERFAILED.
	/// </summary>
	public static bool NoFill;

	internal static void Clear()
	{
		listener = string.Empty;
		preloaded = false;
		showing = false;
		ShownCount = 0;
		NoFill = false;
	}

	public static void InitializeSdk() { Debug.Log("AppLovin: SDK initialized"); }

	public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

	static void Send(string ev)
	{
		World.AtEndOfFrame(delegate
		{
			GameObject target = GameObject.Find(listener);
			if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
		});
	}

	/// <summary>
	/// Keeps a blank interstitial and tells the listener it loaded (unless NoFill is set).
	/// </summary>
	public static void PreloadInterstitial()
	{
		if (NoFill)
		{
			Debug.Log("AppLovin: no interstitial to preload");
			Send("LOADINTERFAILED");
			return;
		}
		preloaded = true;
		Debug.Log("AppLovin: interstitial preloaded");
		Send("LOADEDINTER");
	}

	public static bool HasPreloadedInterstitial() { return preloaded; }
	public static bool IsInterstitialShowing() { return showing; }

	/// <summary>
	/// Shows the kept interstitial, which closes at the end of the frame and is used up.
	/// </summary>
	public static void ShowInterstitial()
	{
		if (!preloaded || showing) return;
		preloaded = false;
		showing = true;
		ShownCount++;
		Debug.Log("AppLovin: interstitial shown");
		Send("DISPLAYEDINTER");
		World.AtEndOfFrame(delegate { showing = false; });
		Send("HIDDENINTER");
	}
}
