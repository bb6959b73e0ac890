/*
 * Shows lives as a row of heart sprites and animates a new heart flying into its slot.
 * updateHearts hides sprites beyond maxnumLives and blackens slots past numOfLives; addHeart
 * tweens a copy whose completion callback heartMoved destroys it and refreshes the row.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class HeartControl : MonoBehaviour {

	public Lives lives; 
	public UISprite[] hearts;

	private int numLives;
	private bool heartBeingAdded = false;
	private GameObject heartAdding;
	
	// Use this for initialization
	void Start () {
		lives = Camera.main.GetComponent<Lives>();
		numLives = Camera.main.GetComponent<Lives>().numOfLives;
		
		updateHearts();
	}

	void Update()
	{
	}

	public void updateHearts()
	{		
		numLives = lives.numOfLives;
		
		// Example: numOfLives 2 and maxnumLives 3 over five sprites gives hearts 0 and 1 white, 2
		// black, 3 and 4 hidden.
		for (int i = 0; i < hearts.Length; i++) {

			if (i >= lives.maxnumLives) {
				hearts [i].gameObject.SetActive (false);
			} else {
				hearts[i].gameObject.SetActive(true);
				if (i > numLives-1) {
					hearts[i].color = Color.black;
				} else {
					hearts[i].color = Color.white;
				}			
			}
		}
	}

	public void addHeart(Vector3 position)
	{
		// A new call replaces a copy still in flight.
		if (heartBeingAdded && heartAdding != null)
		{
			Destroy(heartAdding);
		}
		
		heartBeingAdded = true;
		heartAdding = NGUITools.AddChild(hearts[0].gameObject.transform.parent.gameObject, hearts[0].gameObject);
		heartAdding.transform.position = position;
		heartAdding.transform.localScale *= 4;

		Hashtable heartMoveHash = new Hashtable();		
		
		// numOfLives must be at least 1 here, since the target slot is hearts[numOfLives-1].
		heartMoveHash.Add("position", hearts[lives.numOfLives-1].transform.position);
		heartMoveHash.Add("time", 0.45f);
		heartMoveHash.Add("oncomplete", "heartMoved");
		heartMoveHash.Add("oncompletetarget", gameObject);
		
		iTween.MoveTo(heartAdding, heartMoveHash);
		iTween.ScaleTo(heartAdding, Vector3.one, 0.4f);
	}
	
	public void heartMoved()
	{
		if (heartBeingAdded && heartAdding != null) {
			Destroy (heartAdding);
			heartBeingAdded = false;
			updateHearts();
		}
	}
}
