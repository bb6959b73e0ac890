using System.Collections.Generic;
using Facebook.MiniJSON;

// Builds the Graph paths the game asks for and reads what the Graph answers.
public static class FBUtil {

	public static string GetPictureURL(string facebookID, int width, int height) {
		return "/" + facebookID + "/picture?width=" + width + "&height=" + height;
	}

	// the player's friends, each as first_name and id
	public static List<object> DeserializeJSONFriends(string response) {
		Dictionary<string, object> me = Json.Deserialize(response) as Dictionary<string, object>;
		List<object> friends = new List<object>();
		object friendsHolder;
		if (me != null && me.TryGetValue("friends", out friendsHolder)) {
			foreach (object obj in (List<object>)((Dictionary<string, object>)friendsHolder)["data"]) {
				Dictionary<string, object> friend = (Dictionary<string, object>)obj;
				Dictionary<string, string> entry = new Dictionary<string, string>();
				entry["first_name"] = (string)friend["first_name"];
				entry["id"] = (string)friend["id"];
				friends.Add(entry);
			}
		}
		return friends;
	}

	public static Dictionary<string, string> DeserializeJSONProfile(string response) {
		Dictionary<string, object> me = (Dictionary<string, object>)Json.Deserialize(response);
		Dictionary<string, string> profile = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> field in me) {
			if (field.Value is string) {
				profile[field.Key] = (string)field.Value;
			}
		}
		return profile;
	}

	public static List<object> DeserializeRequests(string response) {
		return DataOf(response);
	}

	public static List<object> DeserializeScores(string response) {
		return DataOf(response);
	}

	private static List<object> DataOf(string response) {
		Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
		object data;
		if (answer != null && answer.TryGetValue("data", out data)) {
			return (List<object>)data;
		}
		return new List<object>();
	}
}
