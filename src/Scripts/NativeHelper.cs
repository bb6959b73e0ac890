/*
 * Starts the Unibill purchasing library at Start, but only when its inventory resource exists;
 * otherwise it logs an error and deactivates this object. The handlers for readiness, restore,
 * purchase, cancel and failure only write logs.
 */
using UnityEngine;

public class NativeHelper : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InitUnibill();
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void InitUnibill() {
		if(Resources.Load("unibillInventory") == null)
		{
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		// Handlers are attached before Initialise so they are in place for any event it raises.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseComplete += onPurchased;
		Unibiller.Initialise();
	
	}
	
	void onBillerReady(UnibillState state)
	{
	Debug.Log("onBillerReady:" + state);
	}
	
	void onTransactionsRestored (bool success)
	{
	Debug.Log("Transactions restored.");
	}
	
	void onPurchased(PurchasableItem item)
	{
	Debug.Log("Purchase OK: " + item.Id);
	Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
	}
	
	void onCancelled(PurchasableItem item)
	{
	Debug.Log("Purchase cancelled: " + item.Id);
	}
	
	void onFailed(PurchasableItem item)
	{
	Debug.Log("Purchase failed: " + item.Id);
	}
}
