using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh world: the stand-in engine's and the game's static state as at start-up.
public abstract class World : IDisposable
{
	// the game's static fields as at start-up, taken before any test runs
	static readonly Dictionary<FieldInfo, object> startUp = new Dictionary<FieldInfo, object>();

	static World()
	{
		foreach (Type t in typeof(ConveyorBelt).Assembly.GetTypes())
			if (!t.IsGenericTypeDefinition)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						startUp[f] = Fresh(f.GetValue(null));
	}

	// collections are copied, so that no test sees what another one put in them
	static object Fresh(object value)
	{
		if (value is Array) return ((Array)value).Clone();
		if (value is IDictionary)
		{
			IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
			foreach (DictionaryEntry e in (IDictionary)value) copy.Add(e.Key, e.Value);
			return copy;
		}
		if (value is IList)
		{
			IList copy = (IList)Activator.CreateInstance(value.GetType());
			foreach (object o in (IList)value) copy.Add(o);
			return copy;
		}
		return value;
	}

	protected World()
	{
		foreach (string service in new[] { "FACEBOOK_GRAPH_FILE", "GOOGLE_PLAY_GAMES_FILE", "ICLOUD_FILE", "SWRVE_RESOURCES_FILE", "PLAYERPREFS_FILE" })
			Environment.SetEnvironmentVariable(service, null);
		FreshWorld();
	}

	static void FreshWorld()
	{
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> f in startUp)
			f.Key.SetValue(null, Fresh(f.Value));
	}

	// the game threw nothing the engine caught during the test
	public void Dispose()
	{
		Assert.Empty(EngineHost.Exceptions);
	}

	// the rest of the test runs on a fresh device; the services keep their data
	protected void Again()
	{
		Dispose();
		FreshWorld();
	}

	// a player who has played the tutorial, in a round that has begun
	protected static void InGame()
	{
		PlayerPrefs.SetInt("CompletedTutorial", 1);
		Play.ToGame();
	}

	// stats saved from earlier play: their values, and the list of stats they belong to
	protected static void SavedStats(params object[] keysAndValues)
	{
		string names = "";
		for (int i = 0; i < keysAndValues.Length; i += 2)
		{
			PlayerPrefs.SetInt((string)keysAndValues[i], (int)keysAndValues[i + 1]);
			foreach (string span in Mission.TimeOptions)
				if (((string)keysAndValues[i]).StartsWith(span)) names += "," + ((string)keysAndValues[i]).Substring(span.Length);
		}
		PlayerPrefs.SetString("StatTrackingKeys", names.TrimStart(','));
	}

	// a service stand-in's data file, as its setting names it
	protected static void ServiceData(string setting, string json)
	{
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scrapsquad-" + setting + ".json");
		System.IO.File.WriteAllText(file, json);
		Environment.SetEnvironmentVariable(setting, file);
	}

	protected static ConveyorObject[] Items()
	{
		return UnityEngine.Object.FindObjectOfType<Generator>().GetComponentsInChildren<ConveyorObject>();
	}

	// an item that goes into a rebot of its material
	protected static bool OfAMaterial(ConveyorObject item)
	{
		return Array.IndexOf(Scenes.Materials, item.tag) >= 0;
	}

	// the first item of a material (or with the tag named) on the belt, once the generator has made one that is well on its way
	protected static ConveyorObject NextItem(string material = null)
	{
		ConveyorObject found = null;
		Play.Until(() => (found = System.Array.Find(Items(), i => i.transform.position.z < 8 && i.transform.position.y < 1.5f
			&& (material == null ? OfAMaterial(i) : i.CompareTag(material)))) != null, 30);
		return found;
	}

	// two items of one material on the belt at once
	protected static ConveyorObject[] TwoOfAKind()
	{
		ConveyorObject[] pair = null;
		Play.Until(() =>
		{
			ConveyorObject[] onBelt = Array.FindAll(Items(), i => OfAMaterial(i) && i.transform.position.y < 1.5f);
			foreach (ConveyorObject a in onBelt)
			{
				ConveyorObject b = Array.Find(onBelt, i => i != a && i.CompareTag(a.tag));
				if (b != null)
				{
					pair = new[] { a, b };
					return true;
				}
			}
			return false;
		}, 30);
		return pair;
	}

	// an item of the generator's slot put on the belt, as the generator does
	protected static GameObject Spawn(int slot, float z = 4)
	{
		Generator generator = UnityEngine.Object.FindObjectOfType<Generator>();
		GameObject item = (GameObject)UnityEngine.Object.Instantiate(generator.items[slot], new Vector3(0, 1.01f, z), Quaternion.identity);
		item.transform.parent = generator.transform;
		Play.Frames(1);
		return item;
	}

	// only one kind of mystery box content, and no empty boxes
	protected static void BoxesHold(string effect)
	{
		PlayerPrefs.SetInt("DCPrizeGivenToday", 1);	// no batteries in the boxes today
		MysteryBox box = UnityEngine.Object.FindObjectOfType<Generator>().items[6].GetComponent<MysteryBox>();
		box.emptyRatio = 0;
		foreach (MysteryBox.MysteryEffect e in box.effects) e.weight = e.effect.name == effect ? 100 : 0;
	}

	protected static Vector3 Above(string rebot)
	{
		return GameObject.Find("Rebot" + rebot).transform.position + Vector3.up;
	}
}
