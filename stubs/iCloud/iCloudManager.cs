// Stand-in for the iCloud key-value store plug-in for Unity (iCloudManager, iCloudData, CEvent): the account's
// store is the JSON object of strings in the file that the ICLOUD_FILE setting names, so that what one device
// saves another one reads (no setting: no iCloud account is signed in). It raises its events at once:
// `initialized` (or `initFailed` without an account) to each listener as it registers, the store being ready
// from the start; `dataReceived` for each requested key. Nothing here changes the store from another device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class CEvent
{
	public string type;
	public object data;
	public CEvent(string type, object data) { this.type = type; this.data = data; }
}

public class iCloudData
{
	public string key;
	public string stringValue;
	public float floatValue { get { float f; return float.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; } }
	public bool IsEmpty { get { return stringValue == null; } }
}

public class iCloudManager
{
	static iCloudManager single;
	public static iCloudManager instance { get { return single ?? (single = new iCloudManager()); } }
	static iCloudManager() { EngineHost.Resetting += () => single = null; }

	readonly string file = Environment.GetEnvironmentVariable("ICLOUD_FILE");
	readonly Dictionary<string, string> store = new Dictionary<string, string>();
	bool accountAvailable { get { return !string.IsNullOrEmpty(file); } }

	iCloudManager()
	{
		if (accountAvailable && File.Exists(file))
			foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)MiniJson.Deserialize(File.ReadAllText(file)))
				store[kv.Key] = (string)kv.Value;
	}

	public event Action dataChanged;
	public event Action<CEvent> dataReceived;
	public event Action initialized { add { if (accountAvailable) value(); } remove { } }
	public event Action initFailed { add { if (!accountAvailable) value(); } remove { } }

	public void setString(string key, string value)
	{
		store[key] = value;
		if (accountAvailable) File.WriteAllText(file, MiniJson.Serialize(store));
	}

	public void requestDataForKey(string key)
	{
		string value;
		store.TryGetValue(key, out value);
		if (dataReceived != null) dataReceived(new CEvent("DATA_RECEIVE", new iCloudData { key = key, stringValue = value }));
	}
}
