using UnityEngine;

// Scrolls the belt's texture at the speed the belt moves.
public class UVscroll : MonoBehaviour {

	public float uvPerUnit = 1.0f;
	private float scrollSpeed;

	public void SetScrollSpeed(Vector3 velocity){
		scrollSpeed = velocity.magnitude * uvPerUnit;
	}

	void Update () {
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.y = Mathf.Repeat(offset.y + scrollSpeed * Time.deltaTime, 1.0f);
		renderer.material.mainTextureOffset = offset;
	}
}
