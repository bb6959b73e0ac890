// Stand-in for the iCloud key-value store plug-in for Unity (iCloudManager, iCloudData, CEvent): an
// in-memory store that raises its events at once: `initialized` (or `initFailed` when no iCloud account is
// signed in) to each listener as it registers, the store being ready from the start; `dataChanged` when
// another device changes a value; `dataReceived` for each requested key.
using System;
using System.Collections.Generic;
using System.Globalization;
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

	readonly Dictionary<string, string> store = new Dictionary<string, string>();

	/// <summary>Host: whether an iCloud account is signed in on the device.</summary>
	public bool accountAvailable = true;

	public event Action dataChanged;
	public event Action<CEvent> dataReceived;
	public event Action initialized { add { if (accountAvailable) value(); } remove { } }
	public event Action initFailed { add { if (!accountAvailable) value(); } remove { } }

	public void setString(string key, string value) { store[key] = value; }

	public void requestDataForKey(string key)
	{
		string value;
		store.TryGetValue(key, out value);
		if (dataReceived != null) dataReceived(new CEvent("DATA_RECEIVE", new iCloudData { key = key, stringValue = value }));
	}

	/// <summary>Host: a value written by another device; the store tells its listeners.</summary>
	public void ChangeFromAnotherDevice(string key, string value)
	{
		store[key] = value;
		if (dataChanged != null) dataChanged();
	}
}
