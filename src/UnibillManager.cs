/*
 * Persistent purchase manager built on Unibill. On Start it survives scene loads, checks that an
 * inventory resource exists, subscribes its handlers and initialises the biller, then caches every
 * purchasable item. BuyPack starts a purchase by index into that cache. onPurchased turns a
 * completed purchase into in-game rewards by matching the item name, then saves and refreshes the
 * money label.
 */
using UnityEngine;

public class UnibillManager : Singleton<UnibillManager> {
	private static PurchasableItem[] items;
	
	
	void Start () {
        DontDestroyOnLoad(gameObject);
		if(Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		// Handlers are attached before Initialise so events raised from it reach them.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.Initialise();
		
		items = Unibiller.AllPurchasableItems;
		
	}

	
	
	
	private void onBillerReady(UnibillState state) {


	}
	
	private void onTransactionsRestored(bool success) {

	}
	
	private void onPurchased (PurchaseEvent e)
	{
		Singleton<AudioManager>.Instance.PlayBuySound();


		// The pack_10 exclusion is needed because any name containing pack_10 also contains
		// pack_1, and this branch is checked first.
		if(e.PurchasedItem.name.Contains("pack_1") && !e.PurchasedItem.name.Contains("pack_10"))
		{
			Singleton<SaveScore>.Instance.AddMoney(20000);
		}
		else if(e.PurchasedItem.name.Contains("pack_2"))
		{
			Singleton<SaveScore>.Instance.AddMoney(40000);
		}
		else if(e.PurchasedItem.name.Contains("pack_3"))
		{
			Singleton<SaveScore>.Instance.AddMoney(100000);
		}
		else if(e.PurchasedItem.name.Contains("pack_4"))
		{
			Singleton<SaveScore>.Instance.AddMoney(260000);
		}
		else if(e.PurchasedItem.name.Contains("pack_5"))
		{
			Singleton<SaveScore>.Instance.AddMoney(550000);	
		}
		else if(e.PurchasedItem.name.Contains("pack_6"))
		{
			Singleton<SaveScore>.Instance.AddMoney(1600000);
		}
		else if(e.PurchasedItem.name.Contains("pack_7"))
		{
			Singleton<SaveScore>.Instance.DisableAds = true;
			
		}

		else if(e.PurchasedItem.name.Contains("pack_8"))
		{
			Singleton<SaveScore>.Instance.AddSkip(5);
		}
		else if(e.PurchasedItem.name.Contains("pack_9"))
		{
			Singleton<SaveScore>.Instance.AddMoney(100000);
		}
		else if(e.PurchasedItem.name.Contains("pack_10"))
		{
		}
		

		// Saves once after whichever branch ran, including the pack_10 case that grants nothing.
		Singleton<SaveScore>.Instance.save_on_android();



		// The label is updated only if a MoneyLabel object with a UILabel is present in the
		// current scene.
		GameObject label = GameObject.Find("MoneyLabel");
		if(label != null){
			UILabel theText = label.GetComponent<UILabel>();
			if(theText != null){
				theText.text = Singleton<SaveScore>.Instance.Money.ToString();
			}
		}
	
	}
	
	private void onCancelled (PurchasableItem item)
	{
	
	}
	
	private void onFailed (PurchasableItem item)
	{

	
	}
	
	public void BuyPack(int number){
		// An index outside the cached item array only logs a warning and starts no purchase.
		if (number >= 0 && number < items.Length) {
			Unibiller.initiatePurchase(items[number], string.Empty);	
		} else {
			Debug.LogWarning("The item array doesnt have any items with index " + number);
		}
	}
}
