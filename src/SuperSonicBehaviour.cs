/*
 * Hooks reward callbacks for rewarded video and the offer wall and exposes calls to show each.
 * Initialize fills the parameter dictionary that ShowOfferWall passes on, and a second call throws
 * because Add rejects a duplicate key. Each credit event adds its configured gold to the saved
 * money and, if the MoneyLabel object is found, shows the new total there.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperSonicBehaviour : MonoBehaviour 
{
	public int GoldToGiveForOfferWall;
	public int GoldToGiveForFreeVideo;
	
	Dictionary<string, object> additionalParameters = new Dictionary<string, object>();
	public void Initialize()
	{
		Supersonic.init();
		Supersonic.initRewardedVideo("YOUR_SUPERSONIC_APP_KEY",SystemInfo.deviceUniqueIdentifier);
		additionalParameters.Add("useClientSideCallbacks", "true");
	}
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means a disabled object gets no credits.
	/// </summary>
	void OnEnable()
	{
		SupersonicEvents.onOWAdCreditedEvent += onOWAdCreditedEvent;
		SupersonicEvents.onRVAdCreditedEvent += onRVAdCreditedEvent;
	}
	
	void OnDisable()
	{
		SupersonicEvents.onOWAdCreditedEvent -= onOWAdCreditedEvent;
		SupersonicEvents.onRVAdCreditedEvent -= onRVAdCreditedEvent;
	}
	
	void onRVAdCreditedEvent(int obj)
	{
		Singleton<SaveScore>.Instance.AddMoney(GoldToGiveForFreeVideo);
		GameObject obj1=UtilityFunctions.SecureGameObjectFind("MoneyLabel");
		if(obj1!=null)
		{
			UILabel temp=UtilityFunctions.ForceComponent<UILabel>(obj1);
			temp.text=Singleton<SaveScore>.Instance.Money.ToString();
		}
	}
	
	void onOWAdCreditedEvent(Dictionary<string, object> obj)
	{
		Singleton<SaveScore>.Instance.AddMoney(GoldToGiveForOfferWall);
		GameObject obj1=UtilityFunctions.SecureGameObjectFind("MoneyLabel");
		if(obj1!=null)
		{
			UILabel temp=UtilityFunctions.ForceComponent<UILabel>(obj1);
			temp.text=Singleton<SaveScore>.Instance.Money.ToString();
		}
	}
	
	public void ShowRewardedVideo()
	{
		Supersonic.showRewardedVideo();
	}
	
	public void ShowOfferWall()
	{
		Supersonic.showOfferWall("YOUR_SUPERSONIC_APP_KEY",SystemInfo.deviceUniqueIdentifier,additionalParameters);
	}
}
