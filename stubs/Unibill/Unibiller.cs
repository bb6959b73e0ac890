// Stand-in for Unibill (Outlaw Games' in-app billing plug-in for Unity): Unibiller, PurchasableItem, UnibillState.
// It answers unpaid: every purchase fails (onPurchaseFailed), restoring restores nothing
// (onTransactionsRestored(false)) and purchase counts stay 0. Only a test's own call to
// CompletePurchaseForTest makes a purchase succeed. The items come from the game's unibillInventory resource:
//   [ { "id": "com.elrera.scrapsquad.sack_of_coins_a", "name": "Sack of Coins", "price": "0.99" }, ... ]
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; internal set; }
	public string name { get; internal set; }
	public string localizedPriceString { get; internal set; }
}

public static class Unibiller
{
	static List<PurchasableItem> items;
	static Dictionary<string, List<string>> receipts = new Dictionary<string, List<string>>();

	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseCancelled { add { } remove { } }	// nobody cancels here
	public static event Action<bool> onTransactionsRestored;

	static Unibiller()
	{
		EngineHost.Resetting += () =>
		{
			items = null; receipts.Clear();
			onBillerReady = null; onPurchaseComplete = null; onPurchaseFailed = null; onTransactionsRestored = null;
		};
	}

	public static void Initialise()
	{
		TextAsset inventory = Resources.Load("unibillInventory") as TextAsset;
		items = new List<PurchasableItem>();
		if (inventory != null)
			foreach (object o in (List<object>)MiniJson.Deserialize(inventory.text))
			{
				Dictionary<string, object> i = (Dictionary<string, object>)o;
				items.Add(new PurchasableItem { Id = (string)i["id"], name = (string)i["name"], localizedPriceString = (string)i["price"] });
			}
		if (onBillerReady != null) onBillerReady(inventory != null ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR);
	}

	static PurchasableItem Item(string id)
	{
		if (items == null) Initialise();
		return items.Find(i => i.Id == id);
	}

	public static void initiatePurchase(string id)
	{
		PurchasableItem item = Item(id);
		if (item == null)
		{
			Debug.LogError("Unibill: unknown item " + id);
			return;
		}
		if (onPurchaseFailed != null) onPurchaseFailed(item);
	}

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(false);
	}

	public static int GetPurchaseCount(PurchasableItem item) { return item == null ? 0 : GetPurchaseCount(item.Id); }
	public static int GetPurchaseCount(string id) { List<string> r; return receipts.TryGetValue(id, out r) ? r.Count : 0; }
	public static string[] GetAllPurchaseReceipts(PurchasableItem item)
	{
		List<string> r;
		return item != null && receipts.TryGetValue(item.Id, out r) ? r.ToArray() : new string[0];
	}

	/// <summary>Tests only: the store takes payment for this item and tells the game.</summary>
	public static void CompletePurchaseForTest(string id)
	{
		PurchasableItem item = Item(id);
		if (!receipts.ContainsKey(id)) receipts[id] = new List<string>();
		receipts[id].Add("receipt-" + id + "-" + receipts[id].Count);
		if (onPurchaseComplete != null) onPurchaseComplete(item);
	}
}
