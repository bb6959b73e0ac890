using UnityEngine;

// Marks what a scene leaves behind when another one is loaded on top of it (additively):
// it goes when one of levelsToDestroyOn loads, before or after that load.
public class DestroyOnLevelLoad : MonoBehaviour {

	public int[] levelsToDestroyOn;
	public bool afterLoad = true;

	public static void CheckToDestroy(int level, bool afterLoad) {
		foreach (DestroyOnLevelLoad marked in FindObjectsOfType<DestroyOnLevelLoad>()) {
			if (marked.afterLoad == afterLoad && System.Array.IndexOf(marked.levelsToDestroyOn, level) >= 0) {
				Destroy(marked.gameObject);
			}
		}
	}
}
