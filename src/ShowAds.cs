using UnityEngine;

public class ShowAds : MonoBehaviour {
	int tim=0;
	bool StartAds=false;
	void Start () {
		PlayerPrefs.SetInt("ShowAdsBool",2);
		StartAds=true;
	}
	void Update () {
		if(StartAds)
		{
			tim++;
			if(tim==10)
			{
				tim=0;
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
