// Stand-in for MiniJSON as the Facebook SDK (Facebook.MiniJSON) and the Swrve SDK (SwrveMiniJSON) ship it:
// both hand on to System.Text.Json. Deserialize gives Dictionary<string, object>, List<object>, string,
// long, double, bool or null (null also for text that is not JSON); Serialize writes those back.
using System.Collections.Generic;
using System.Text.Json;

static class MiniJson
{
	internal static object Deserialize(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Convert(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) l.Add(Convert(item));
				return l;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number:
				long n;
				return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}

	internal static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return MiniJson.Deserialize(json); }
		public static string Serialize(object obj) { return MiniJson.Serialize(obj); }
	}
}

namespace SwrveMiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return MiniJson.Deserialize(json); }
		public static string Serialize(object obj) { return MiniJson.Serialize(obj); }
	}
}
