// Stand-in for the Supersonic rewarded-video and offer-wall SDK: a blank video plays to its end
// and credits the player; the offer wall opens and credits with the given parameters. Not the real
// SDK.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SupersonicEvents
{
	public static event Action<int> onRVAdCreditedEvent;
	public static event Action<Dictionary<string, object>> onOWAdCreditedEvent;

	internal static void RaiseRewardedVideoCredit(int amount) { if (onRVAdCreditedEvent != null) onRVAdCreditedEvent(amount); }
	internal static void RaiseOfferWallCredit(Dictionary<string, object> parameters) { if (onOWAdCreditedEvent != null) onOWAdCreditedEvent(parameters); }
}

public static class Supersonic
{
	public static string AppKey { get; private set; }
	public static string UserId { get; private set; }

	public static void init() { Debug.Log("Supersonic: initialized"); }

	public static void initRewardedVideo(string appKey, string userId)
	{
		AppKey = appKey;
		UserId = userId;
		Debug.Log("Supersonic: rewarded video initialized for user " + userId);
	}

	/// <summary>
	/// The blank video plays to its end and one credit is raised.
	/// </summary>
	public static void showRewardedVideo()
	{
		Debug.Log("Supersonic: rewarded video watched");
		SupersonicEvents.RaiseRewardedVideoCredit(1);
	}

	public static void showOfferWall(string appKey, string userId, Dictionary<string, object> parameters)
	{
		Debug.Log("Supersonic: offer wall opened for user " + userId);
		SupersonicEvents.RaiseOfferWallCredit(parameters);
	}
}
