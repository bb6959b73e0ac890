/*
 * Refreshes the glove label and removes this object.
 */
using UnityEngine;

public class DestroyableGloveIcon : MonoBehaviour {
    public UIController uiController;

    public void DestroyMe()
    {
        uiController.UpdateGloveLabel();
        Destroy(gameObject);
    }
}
