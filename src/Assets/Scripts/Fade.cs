using UnityEngine;

// Fades its renderer's material in and out.
public class Fade : MonoBehaviour {

	public float fadeTime = 0.5f;
	private float target = 1.0f;
	private bool destroyWhenDone;

	public void FadeIn(){
		target = 1.0f;
		destroyWhenDone = false;
	}

	public void FadeOut(bool destroyWhenFaded){
		target = 0.0f;
		destroyWhenDone = destroyWhenFaded;
	}

	void Update () {
		Color color = renderer.material.color;
		float step = fadeTime > 0 ? Time.deltaTime / fadeTime : 1.0f;
		color.a = color.a < target ? Mathf.Min(target, color.a + step) : Mathf.Max(target, color.a - step);
		renderer.material.color = color;
		if (destroyWhenDone && color.a <= 0){
			Destroy(gameObject);
		}
	}
}
