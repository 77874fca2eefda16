/*
 * Ten frames after start, unless the DisableAds pref is 1, initializes the interstitial ad and
 * loads one, once per object.
 */
using UnityEngine;

public class ShowAds : MonoBehaviour {
	int framesWaited=0;
	bool StartAds=false;
	void Start () {
		PlayerPrefs.SetInt("ShowAdsBool",2);
		StartAds=true;
	}
	void Update () {
		if(StartAds)
		{
			framesWaited++;
			if(framesWaited==10)
			{
				framesWaited=0;
				StartAds=false;
				if(PlayerPrefs.GetInt("DisableAds")!=1)
				{
					AdmobAd.Instance().Init("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
					AdmobAd.Instance().LoadInterstitialAd();
				}
			}
		}
	}
}
