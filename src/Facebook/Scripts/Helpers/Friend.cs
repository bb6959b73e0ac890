/*
 * Component holding a friend's name, picture, id and an int network type, which is compared
 * against the static codes FACEBOOK (1), GOOGLE_PLAY (2) and GAMECENTER (3).
 */
using UnityEngine;

public class Friend : MonoBehaviour {
	public string firstName;
	public string lastName;
	public Texture picture;
	public string id;
	public int type;
	
	public static int FACEBOOK = 1;
	public static int GOOGLE_PLAY = 2;
	public static int GAMECENTER = 3;
	
	
	public Friend (string firstName, string lastName, string id, int type) {
      	this.firstName = firstName;
		this.lastName = lastName;
		this.id = id;
		this.type = type;
    }

    public Friend() {
      	firstName = "Friend";
      	lastName = "Tester";
      	id = "0";
      	type = FACEBOOK;
    }
	
}
