/*
 * Serializable record of a friend's score, id, display name and social network. The parameterless
 * constructor fills placeholder values and picks Facebook as the network.
 */
using UnityEngine;
using System;

[Serializable]
public class FriendScore {
	public int score;
	public string id;
	public string name;
	public ESocialNetworkType type;
	
	public FriendScore (int score, string id, string friendName, ESocialNetworkType networkType) {
      	this.score = score;
		this.id = id;
		this.name = friendName;
		this.type = networkType;
    }

    public FriendScore() {
      	score = 0;
      	id = "0";
      	name = "[No Name]";
      	type = ESocialNetworkType.Facebook;
    }
}
