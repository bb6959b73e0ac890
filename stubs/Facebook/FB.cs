// Stand-in for the Facebook SDK for Unity (FB, FBResult, Facebook.HttpMethod, FbDebug) with a small
// replacement of the Graph server in process. Its users, friends, scores and app requests come from the
// JSON file that the FACEBOOK_GRAPH_FILE setting names (none: nobody to log in as, and no data):
//   { "player": "1001",
//     "users": { "1001": { "name": "Ada Lovelace", "first_name": "Ada", "installed": true, "score": 1200 }, ... },
//     "friends": [ "1002", ... ],
//     "requests": [ { "id": "5001", "from": "1002", "to": "1001", "message": "...", "data": "..." } ] }
// Login logs in the file's player; API answers the queries the game sends and keeps what it posts and
// deletes (in memory); AppRequest sends a request to each recipient and answers with its id.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture Texture { get; private set; }
	internal FBResult(string text, string error, Texture texture) { Text = text; Error = error; Texture = texture; }
}

public static class FbDebug
{
	public static void Log(string message) { Debug.Log(message); }
	public static void Error(string message) { Debug.LogError(message); }
}

public static class FB
{
	class User { public string id, name, first_name; public bool installed; public long? score; }
	class Request { public string id, from, to, message, data, created_time; }

	static Dictionary<string, User> users;
	static List<string> friends;
	static List<Request> requests;
	static string player;
	static int nextRequestId = 9000;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? player : ""; } }

	static FB() { EngineHost.Resetting += () => { users = null; IsLoggedIn = false; }; }

	static void Load()
	{
		if (users != null) return;
		users = new Dictionary<string, User>();
		friends = new List<string>();
		requests = new List<Request>();
		player = null;
		string file = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_FILE");
		if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
		Dictionary<string, object> data = (Dictionary<string, object>)MiniJson.Deserialize(File.ReadAllText(file));
		player = data.ContainsKey("player") ? (string)data["player"] : null;
		if (data.ContainsKey("users"))
			foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)data["users"])
			{
				Dictionary<string, object> u = (Dictionary<string, object>)kv.Value;
				users[kv.Key] = new User
				{
					id = kv.Key,
					name = (string)u["name"],
					first_name = u.ContainsKey("first_name") ? (string)u["first_name"] : ((string)u["name"]).Split(' ')[0],
					installed = !u.ContainsKey("installed") || (bool)u["installed"],
					score = u.ContainsKey("score") ? (long?)Convert.ToInt64(u["score"]) : null
				};
			}
		if (data.ContainsKey("friends"))
			foreach (object f in (List<object>)data["friends"]) friends.Add((string)f);
		if (data.ContainsKey("requests"))
			foreach (object o in (List<object>)data["requests"])
			{
				Dictionary<string, object> r = (Dictionary<string, object>)o;
				requests.Add(new Request
				{
					id = (string)r["id"], from = (string)r["from"], to = (string)r["to"],
					message = (string)r["message"], data = r.ContainsKey("data") ? (string)r["data"] : null,
					created_time = r.ContainsKey("created_time") ? (string)r["created_time"] : "2014-01-01T00:00:00+0000"
				});
			}
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		Load();
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Load();
		IsLoggedIn = player != null && users.ContainsKey(player);
		if (callback != null)
			callback(IsLoggedIn ? new FBResult(MiniJson.Serialize(new Dictionary<string, object> { { "user_id", player } }), null, null)
				: new FBResult(null, "no Facebook account to log in with", null));
	}

	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback) { API(query, method, callback, null); }
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		FBResult result = IsLoggedIn ? Answer(query, method, formData) : new FBResult(null, "not logged in", null);
		if (callback != null) callback(result);
	}

	static FBResult Answer(string query, Facebook.HttpMethod method, Dictionary<string, string> formData)
	{
		string path = query.Split('?')[0].Replace("/me", "/" + player);
		string[] parts = path.Trim('/').Split('/');
		if (method == Facebook.HttpMethod.GET && parts.Length == 2 && parts[1] == "picture" && users.ContainsKey(parts[0]))
			return new FBResult("", null, new Texture2D(Size(query, "width"), Size(query, "height")));
		if (method == Facebook.HttpMethod.GET && path == "/app/scores")
		{
			List<object> data = new List<object>();
			foreach (string id in Circle())
				if (users[id].score.HasValue)
					data.Add(new Dictionary<string, object> { { "score", users[id].score.Value }, { "user", new Dictionary<string, object> { { "id", id }, { "name", users[id].name } } } });
			return Json(new Dictionary<string, object> { { "data", data } });
		}
		if (method == Facebook.HttpMethod.GET && parts.Length == 2 && parts[1] == "apprequests")
		{
			List<object> data = new List<object>();
			foreach (Request r in requests.FindAll(r => r.to == parts[0]))
				data.Add(new Dictionary<string, object>
				{
					{ "id", r.id }, { "message", r.message }, { "data", r.data }, { "created_time", r.created_time },
					{ "from", new Dictionary<string, object> { { "id", r.from }, { "name", users.ContainsKey(r.from) ? users[r.from].name : r.from } } }
				});
			return Json(new Dictionary<string, object> { { "data", data } });
		}
		if (method == Facebook.HttpMethod.POST && parts.Length == 2 && parts[1] == "scores" && parts[0] == player && formData != null && formData.ContainsKey("score"))
		{
			users[player].score = long.Parse(formData["score"]);
			return new FBResult("true", null, null);
		}
		if (method == Facebook.HttpMethod.DELETE && parts.Length == 1 && requests.RemoveAll(r => r.id == parts[0]) > 0)
			return new FBResult("true", null, null);
		if (method == Facebook.HttpMethod.GET && parts.Length == 1 && users.ContainsKey(parts[0]))
		{
			User u = users[parts[0]];
			List<object> list = new List<object>();
			if (u.id == player)
				foreach (string f in friends) list.Add(new Dictionary<string, object> { { "first_name", users[f].first_name }, { "id", f } });
			return Json(new Dictionary<string, object> { { "id", u.id }, { "first_name", u.first_name }, { "name", u.name }, { "friends", new Dictionary<string, object> { { "data", list } } } });
		}
		return new FBResult(null, "unsupported request: " + method + " " + query, null);
	}

	static FBResult Json(object o) { return new FBResult(MiniJson.Serialize(o), null, null); }

	static int Size(string query, string name)
	{
		foreach (string p in (query.Contains("?") ? query.Split('?')[1] : "").Split('&'))
			if (p.StartsWith(name + "=")) return int.Parse(p.Substring(name.Length + 1));
		return 50;
	}

	// the player and the player's friends
	static List<string> Circle()
	{
		List<string> c = new List<string> { player };
		c.AddRange(friends);
		return c.FindAll(id => users.ContainsKey(id));
	}

	// no dialog to pick from: the request goes to everyone in `to`, else to every friend the filter allows
	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		if (!IsLoggedIn)
		{
			if (callback != null) callback(new FBResult(null, "not logged in", null));
			return;
		}
		List<string> recipients = to != null ? new List<string>(to) : friends.FindAll(f => filters != "app_non_users" || !users[f].installed);
		if (excludeIds != null) recipients.RemoveAll(r => Array.IndexOf(excludeIds, r) >= 0);
		if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value) recipients.RemoveRange(maxRecipients.Value, recipients.Count - maxRecipients.Value);
		if (recipients.Count == 0)
		{
			if (callback != null) callback(Json(new Dictionary<string, object> { { "cancelled", true } }));
			return;
		}
		string id = (nextRequestId++).ToString();
		foreach (string r in recipients)
			requests.Add(new Request { id = id + "_" + r, from = player, to = r, message = message, data = data, created_time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss+0000") });
		if (callback != null) callback(Json(new Dictionary<string, object> { { "request", id }, { "to", new List<object>(recipients) } }));
	}
}
