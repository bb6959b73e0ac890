/*
 * Plays a coin sound, refreshes the coin label, then removes this object.
 */
using UnityEngine;

public class DestroyableCoin : MonoBehaviour {
    public UIController uiController;

	public void DestroyMe()
    {
		MasterAudio.PlaySound("Coin_Collect_B");
        uiController.UpdateCoinLabel();
        Destroy(gameObject);
    }
}
