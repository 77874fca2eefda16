// Stand-in for the AdMob plug-in: loading an interstitial shows a blank one for the ad unit and
// prints what it does. Nothing is fetched. Not the real plug-in.
using UnityEngine;

public class AdmobAd
{
	static AdmobAd instance;

	public string AdUnitId { get; private set; }
	public int InterstitialsShown { get; private set; }

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	internal static void Clear() { instance = null; }

	public void Init(string adUnitId)
	{
		AdUnitId = adUnitId;
		Debug.Log("AdMob: initialized for " + adUnitId);
	}

	public void LoadInterstitialAd()
	{
		InterstitialsShown++;
		Debug.Log("AdMob: blank interstitial for " + AdUnitId + " loaded and shown");
	}
}
