// Stand-in for the Unibill purchase plug-in and its store: it reads the inventory and answers every
// purchase unpaid. Only a test's own call to CompletePurchaseForTest makes one go through. Not the
// real plug-in.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; private set; }
	public string name { get; private set; }

	internal PurchasableItem(string id, string name)
	{
		Id = id;
		this.name = name;
	}
}

public class PurchaseEvent
{
	public PurchasableItem PurchasedItem { get; private set; }
	public string Receipt { get; private set; }

	internal PurchaseEvent(PurchasableItem item, string receipt)
	{
		PurchasedItem = item;
		Receipt = receipt;
	}
}

public static class Unibiller
{
	static List<PurchasableItem> items = new List<PurchasableItem>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;

	internal static void Clear()
	{
		items.Clear();
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCancelled = null;
		onPurchaseFailed = null;
		onPurchaseCompleteEvent = null;
	}

	public static PurchasableItem[] AllPurchasableItems { get { return items.ToArray(); } }

	/// <summary>
	/// Reads the inventory, {"items": [{"id": ..., "name": ...}, ...]}, from the Resources file
	/// unibillInventory.json, and tells the listeners the biller is ready.
	/// </summary>
	public static void Initialise()
	{
		items.Clear();
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory == null)
		{
			if (onBillerReady != null) onBillerReady(UnibillState.CRITICAL_ERROR);
			return;
		}
		using (JsonDocument doc = JsonDocument.Parse(inventory.text))
		{
			foreach (JsonElement item in doc.RootElement.GetProperty("items").EnumerateArray())
			{
				string id = item.GetProperty("id").GetString();
				JsonElement name;
				items.Add(new PurchasableItem(id, item.TryGetProperty("name", out name) ? name.GetString() : id));
			}
		}
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	/// <summary>
	/// The store stand-in takes no payment, so every purchase fails.
	/// </summary>
	public static void initiatePurchase(PurchasableItem item, string developerPayload)
	{
		Debug.Log("Unibill: purchase of " + item.Id + " not paid");
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	/// <summary>
	/// For tests only: a purchase that went through, as the store would report it.
	/// </summary>
	public static void CompletePurchaseForTest(PurchasableItem item)
	{
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new PurchaseEvent(item, "test"));
	}
}
