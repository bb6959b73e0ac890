using UnityEngine;

public class GloveQuickBuyPanel : MonoBehaviour {

	public UILabel priceLabel;

	// Use this for initialization
	void Start () {
		// The price is read once, so the label does not follow later changes to gloveChargePrice.
		priceLabel.text = StoreManager.gloveChargePrice.ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
