/*
 * Watches a slider every frame, plays a button scale tween forward when the bar fills and back
 * when it drops, and tints the bar by how full it is.
 */
using UnityEngine;

public class ChargeBarManager : MonoBehaviour {
	public TweenScale greenButtonScaleTween;
	public UISlider chargeBar;
	public Color emptyColor;
	public Color almostFull;
	public Color fullColor;
	public TweenScale objectScaleTween;
	/// <summary>
	/// Edge flag so each change into or out of full plays the tween once, not every frame.
	/// </summary>
	private bool barFullOnce;
	// Use this for initialization
	void Start () {
		barFullOnce = false;
	}
	
	void Update () {
		if(chargeBar.value == 1 && !barFullOnce)
		{
			greenButtonScaleTween.PlayForward();
			barFullOnce = true;
			chargeBar.foregroundWidget.color = fullColor;
		}
		else if(chargeBar.value < 1 && barFullOnce)
		{
			greenButtonScaleTween.PlayReverse();
			barFullOnce = false;
		}
	}
	
	public void AnimateOut()
	{
		Debug.Log("Animating Charge Bar Out");
		// Zero delay makes the scale-out start at once.
		objectScaleTween.delay = 0;
		objectScaleTween.PlayReverse();
	}
	
	/// <summary>
	/// Blends emptyColor toward almostFull by the fill fraction; fullColor is applied only by
	/// Update when the value reaches exactly 1.
	/// </summary>
	public void UpdateColor()
	{
		chargeBar.foregroundWidget.color = Color.Lerp(emptyColor, almostFull, chargeBar.value);
	}
}
