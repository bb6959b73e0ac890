// Starts in-app purchases for the store, the boosts and the HUD.
public class UnibillHelper {

	public static readonly UnibillHelper singleton = new UnibillHelper();

	public void PurchaseItem(string id) {
		Unibiller.initiatePurchase(id);
	}
}
