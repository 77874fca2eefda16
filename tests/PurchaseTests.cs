// Packs bought through UnibillManager; the billing stand-in answers unpaid, and only this
// file's own CompletePurchaseForTest calls make a purchase go through.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PurchaseTests : EngineTest
{
	/// <summary>
	/// Filled by the onPurchaseFailed handler that Shop adds. With purchases answered unpaid, that
	/// handler is how a test learns which item BuyPack asked for.
	/// </summary>
	PurchasableItem asked;

	/// <summary>
	/// The game started, a money label shown, a buy sound given; the item of a purchase the store
	/// answered is kept.
	/// </summary>
	UnibillManager Shop()
	{
		StartGame();
		World.Build(delegate { new GameObject("MoneyLabel").AddComponent<UILabel>(); });
		SetField(Singleton<AudioManager>.Instance, "buySound", AudioClip.Create("buy", 500, 1, 1000, false));
		Unibiller.onPurchaseFailed += delegate(PurchasableItem item) { asked = item; };
		return Singleton<UnibillManager>.Instance;
	}

	[Fact]
	public void APackBoughtGivesItsRewardAndIsSaved()
	{
		// BuyPack(0) asks for pack_1, so pack indexes run one below the ids.
		Shop().BuyPack(0);
		Assert.Equal("pack_1", asked.Id);
		// The expected total is worked out before completing: pack_1 adds 20000 to the saved
		// money.
		int money = Singleton<SaveScore>.Instance.Money + 20000;
		Unibiller.CompletePurchaseForTest(asked);
		Assert.Equal(money, Singleton<SaveScore>.Instance.Money);
		Assert.Equal(money.ToString(), GameObject.Find("MoneyLabel").GetComponent<UILabel>().text);
		Assert.True(Singleton<AudioManager>.Instance.GetSound(GetField<AudioClip>(Singleton<AudioManager>.Instance, "buySound")).isPlaying);

		// Reset and a fresh start reload from the save, so the money must already be stored and
		// not just held in memory.
		World.Reset();
		StartGame();
		Assert.Equal(money, Singleton<SaveScore>.Instance.Money);
	}

	[Fact]
	public void UnpaidOrUnknownPacksGiveNothing()
	{
		UnibillManager shop = Shop();
		SaveScore save = Singleton<SaveScore>.Instance;
		int money = save.Money, skips = save.Bought_SkipLevel;
		// Asks for every pack index from 0 to 9. None is paid, so none may change the money, the
		// skips or the ad setting.
		for (int i = 0; i < 10; i++) shop.BuyPack(i);
		Assert.Equal("pack_10", asked.Id);
		// Indexes outside 0..9 only log a warning.
		shop.BuyPack(10);
		shop.BuyPack(-1);
		Assert.Contains("Warning: The item array doesnt have any items with index 10", Debug.Messages);
		Assert.Contains("Warning: The item array doesnt have any items with index -1", Debug.Messages);
		Assert.Equal(money, save.Money);
		Assert.Equal(skips, save.Bought_SkipLevel);
		Assert.False(save.DisableAds);
	}

	[Fact]
	public void EachPaidPackGivesOnlyItsOwnReward()
	{
		Shop();
		SaveScore save = Singleton<SaveScore>.Instance;
		PurchasableItem[] items = Unibiller.AllPurchasableItems;
		int money = save.Money, skips = save.Bought_SkipLevel;
		// Items 9, 6 and 7 between them turn ads off and add 5 skips but give no money; item 8
		// alone adds 100000.
		Unibiller.CompletePurchaseForTest(items[9]);
		Unibiller.CompletePurchaseForTest(items[6]);
		Unibiller.CompletePurchaseForTest(items[7]);
		Assert.Equal(money, save.Money);
		Assert.True(save.DisableAds);
		Assert.Equal(skips + 5, save.Bought_SkipLevel);
		Unibiller.CompletePurchaseForTest(items[8]);
		Assert.Equal(money + 100000, save.Money);
	}

	[Fact]
	public void WithoutTheInventoryTheShopTurnsItselfOff()
	{
		// Moving the inventory file aside makes start-up find no items. The finally block puts it
		// back even when StartGame throws, so later tests still have it.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json");
		string away = Path.Combine(AppContext.BaseDirectory, "inventory-moved-away");
		File.Move(file, away);
		try { StartGame(); }
		finally { File.Move(away, file); }
		Assert.Contains("Error: You must define your purchasable inventory within the inventory editor!", Debug.Messages);
		Assert.Null(GameObject.Find("UnibillManager"));
		Assert.Empty(Unibiller.AllPurchasableItems);
	}
}
