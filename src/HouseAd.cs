/*
 * Fetches one banner ad, draws its image on this object's UI texture, and on click asks the ad
 * server for the target link and opens it. StartAds triggers the load only once, and the load
 * stores bannerurl, which OpenGameInBanner needs, so clicks before a successful load do nothing.
 */
using UnityEngine;
using System.Collections;

public class HouseAd : MonoBehaviour {
	Texture2D bannerimg;
	string bannerurl;
	public Material tempmat;
	bool shownAd=false;
	[SerializeField]int banner_width=300;
	[SerializeField]int banner_height=250;

	public void StartAds()
	{
		if(!shownAd)
		{
			shownAd=true;
			StartCoroutine(loadbanner());
		}
	}
	void OnClick()
	{
		StartCoroutine(OpenGameInBanner());
	}
	IEnumerator loadbanner()
	{
		string adsign="YOUR_AD_SIGN";
		string appid="YOUR_APP_ID";
		string bannerStr="http://mads.adserver.example/md.request.php?s="+adsign+"&o="+appid+"&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid";
		WWW www = new WWW(bannerStr);
		yield return www;
		// The response is split on "-vg-": part 1 is the click URL and part 2 the image URL, so an
		// error or fewer than three parts ends with no banner.
		string [] arr  = www.text.Split(new string [] { "-vg-" }, System.StringSplitOptions.None);
		if(www.error != null || arr.Length < 3) yield break;
		bannerurl=arr[1].ToString();
		www = new WWW(arr[2].ToString());
		bannerimg = new Texture2D(banner_width, banner_height, TextureFormat.ARGB32, false);
		yield return www;
		www.LoadImageIntoTexture(bannerimg);
		UITexture uiTexture=gameObject.GetComponent<UITexture>();
		if(uiTexture==null)
		{
			uiTexture=gameObject.AddComponent<UITexture>();
		}
		tempmat.mainTexture=bannerimg;
		uiTexture.material=tempmat;
		uiTexture.shader=null;
	}
	IEnumerator OpenGameInBanner()
	{
		if(bannerurl == null) yield break;
		WWW www = new WWW(bannerurl+"&givelink=1");
		yield return www;
		if(www.error != null) yield break;
		Application.OpenURL(www.text);
	}
}
