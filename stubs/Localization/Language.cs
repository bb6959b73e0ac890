// Stand-in for M2H Localization (the M2H localization package for Unity): English only. Strings come from
// the game's strings file, Resources/Strings.json: an object of sheets, each an object of key -> text;
// a key asked for without a sheet is looked up in the "Default" sheet. A missing key gives the key itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Language
{
	static Dictionary<string, Dictionary<string, string>> sheets;

	public static string Get(string key) { return Get(key, "Default"); }
	public static string Get(string key, string sheet)
	{
		if (sheets == null)
		{
			TextAsset file = Resources.Load("Strings") as TextAsset;
			sheets = file != null ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(file.text) : new Dictionary<string, Dictionary<string, string>>();
		}
		Dictionary<string, string> strings;
		string text;
		if (key != null && sheets.TryGetValue(sheet, out strings) && strings.TryGetValue(key, out text))
			return text;
		Debug.LogWarning("Language: no string for " + key + " in " + sheet);
		return key;
	}
}

// sets its label's text from a key and sheet
public class NGUILocalizeM2H : MonoBehaviour
{
	public string key;
	public string sheet = "Default";

	void OnEnable()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Language.Get(key, sheet);
	}
}
