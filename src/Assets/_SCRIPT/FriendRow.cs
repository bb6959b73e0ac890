/*
 * Row of a friend list holding name, score and picture widgets, with the network logo sprite
 * picked from the row's social network type.
 */
using UnityEngine;

public class FriendRow : MonoBehaviour {
	  public ESocialNetworkType type;

	  public UILabel name;
	  public UILabel score;
	  public UISprite networkIcon;
	  public UITexture profilePicTexture;

	  void Start () {
	    UpdateNetworkIconForNetworkType ();
	  }

	  /// <summary>
	  /// Refreshes the icon at once; otherwise only Start applies the type.
	  /// </summary>
	  public void SetSocialNetworkTypeAndUpdateSocialNetworkIcon(ESocialNetworkType networkType) {
	    this.type = networkType;
	    this.UpdateNetworkIconForNetworkType ();
	  }

	  /// <summary>
	  /// Types other than Facebook, GameCenter and GooglePlay leave the current sprite unchanged.
	  /// </summary>
	  protected void UpdateNetworkIconForNetworkType() {
	    if (type == ESocialNetworkType.Facebook) {
	      networkIcon.spriteName = "network_logo_facebook";
	    } else if (type == ESocialNetworkType.GameCenter) {
			networkIcon.spriteName = "network_logo_gamecenter";
	    } else if (type == ESocialNetworkType.GooglePlay) {
			networkIcon.spriteName = "network_logo_googleplay";
	    }
	  }
}
