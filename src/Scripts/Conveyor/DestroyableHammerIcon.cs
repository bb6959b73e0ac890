/*
 * Refreshes the hammer label and removes this object.
 */
using UnityEngine;

public class DestroyableHammerIcon : MonoBehaviour {
    public UIController uiController;

    public void DestroyMe()
    {
        uiController.UpdateHammerLabel();
        Destroy(gameObject);
    }
}
