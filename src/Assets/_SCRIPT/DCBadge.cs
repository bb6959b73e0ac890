/*
 * Shows one of two objects depending on whether a badge is collected.
 */
using UnityEngine;

public class DCBadge : MonoBehaviour
{
	public GameObject collected;
	public GameObject notCollected;

	void Start ()
	{

	}

	void Update ()
	{

	}

	/// <summary>
	/// After each call exactly one of collected and notCollected is active.
	/// </summary>
	public void setCollected (bool isCollected)
	{
		if (isCollected) {
			NGUITools.SetActive (collected, true);
			NGUITools.SetActive (notCollected, false);
		} else {
			NGUITools.SetActive (collected, false);
			NGUITools.SetActive (notCollected, true);
		}
	}
}
