// Interstitials (AppLovin, else AdMob), ads at a scene's start, rewarded video and offer
// wall, the house banner against the house-ad server stand-in.
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class AdsTests : EngineTest
{
	static void ShowAdsObject() { World.Build(delegate { new GameObject("Ads").AddComponent<ShowAds>(); }); }

	[Fact]
	public void ALevelStartShowsAnInterstitialAndPreloadsTheNext()
	{
		StartGame();
		World.LoadScene(Constants.GAME_LEVEL_1_SCENE_NUMBER);
		ShowAdsObject();
		// As the level manager's Start does.
		Singleton<MainManager>.Instance.ShowAd();
		Assert.Equal(1, AppLovin.ShownCount);
		Assert.False(AppLovin.HasPreloadedInterstitial());
		World.Frames(9);
		Assert.True(AppLovin.HasPreloadedInterstitial());
		Assert.Equal(0, AdmobAd.Instance().InterstitialsShown);
		World.Frame();
		Assert.Equal(1, AdmobAd.Instance().InterstitialsShown);
	}

	[Fact]
	public void NoSecondAdWhileOneShowsAndNoneOnceAdsAreOff()
	{
		StartGame();
		Singleton<MainManager>.Instance.ShowAd();
		Singleton<MainManager>.Instance.ShowAd();
		Assert.Equal(1, AppLovin.ShownCount);
		World.Frame();

		Singleton<SaveScore>.Instance.DisableAds = true;
		ShowAdsObject();
		Singleton<MainManager>.Instance.ShowAd();
		GameObject.Find("MainManager").SendMessage("onAppLovinEventReceived", "LOADINTERFAILED");
		World.Frames(20);
		Assert.Equal(1, AppLovin.ShownCount);
		Assert.Equal(0, AdmobAd.Instance().InterstitialsShown);
	}

	[Fact]
	public void AdMobTakesOverWhenAppLovinHasNoAdUnlessAdsWereBought()
	{
		AppLovin.NoFill = true;
		StartGame();
		Assert.Equal(1, AdmobAd.Instance().InterstitialsShown);
		Singleton<MainManager>.Instance.ShowAd();
		Assert.Equal(2, AdmobAd.Instance().InterstitialsShown);
		Assert.Equal(0, AppLovin.ShownCount);

		// The save holds the bought DisableAds when the next start's preload fails.
		Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[6]);
		World.Reset();
		AppLovin.NoFill = true;
		StartGame();
		Assert.Contains("failed!", UnityEngine.Debug.Messages);
		Assert.Equal(0, AdmobAd.Instance().InterstitialsShown);
	}

	[Fact]
	public void VideoAndOfferWallPayWhileTheBehaviourIsOn()
	{
		StartGame();
		World.Build(delegate { new GameObject("MoneyLabel").AddComponent<UILabel>(); });
		SuperSonicBehaviour rewards = Singleton<MainManager>.Instance.TheSuperSonicBehaviour;
		rewards.GoldToGiveForFreeVideo = 100;
		rewards.GoldToGiveForOfferWall = 300;
		int money = Singleton<SaveScore>.Instance.Money + 400;
		rewards.ShowRewardedVideo();
		rewards.ShowOfferWall();
		Assert.Equal(money, Singleton<SaveScore>.Instance.Money);
		Assert.Equal(money.ToString(), GameObject.Find("MoneyLabel").GetComponent<UILabel>().text);

		rewards.enabled = false;
		rewards.ShowRewardedVideo();
		Assert.Equal(money, Singleton<SaveScore>.Instance.Money);
	}

	/// <summary>
	/// Runs frames until the answer is in, waiting on the clock: the requests are real.
	/// </summary>
	static bool Await(Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done() && clock.Elapsed.TotalSeconds < 20)
		{
			World.Frame();
			System.Threading.Thread.Sleep(5);
		}
		return done();
	}

	[Fact]
	public void TheHouseBannerLoadsAndItsLinkOpens()
	{
		StartGame();
		World.LoadScene(Constants.GAME_LEVEL_1_SCENE_NUMBER);
		Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
		HouseAd ad = null;
		World.Build(delegate
		{
			ad = new GameObject("HouseAds").AddComponent<HouseAd>();
			ad.tempmat = material;
			// A size unlike the image's, so the size read shows the image was loaded.
			SetField(ad, "banner_width", 1);
		});
		GameObject.Find("HouseAds").GetComponent<HouseAd>().StartAds();
		Assert.True(Await(delegate { return ad.GetComponent<UITexture>() != null; }));
		Assert.Same(material, ad.GetComponent<UITexture>().material);
		Assert.Equal(300, material.mainTexture.width);
		Assert.Equal(250, material.mainTexture.height);

		ad.SendMessage("OnClick");
		Assert.True(Await(delegate { return World.LastURL != null; }));
		Assert.Equal(HouseAdServer.GameAddress, World.LastURL);
	}
}
