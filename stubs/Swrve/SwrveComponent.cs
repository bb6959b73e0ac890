// Stand-in for the Swrve SDK for Unity (SwrveComponent.Instance.SDK): records every event the game sends,
// and answers GetUserResources (the remote configuration) from a JSON file of item -> attribute -> value:
// the file that the SWRVE_RESOURCES_FILE setting names, else userResources.json shipped beside this stand-in
// (every item the game reads, with the values the game has as its defaults). When the file cannot be read,
// the error callback is called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class SwrveSDK
{
	/// <summary>Everything sent, in order: "name", or "name {payload}" for the other kinds of event.</summary>
	public readonly List<string> Sent = new List<string>();

	public void NamedEvent(string name) { Sent.Add(name); }
	public void NamedEvent(string name, Dictionary<string, string> payload) { Sent.Add(name + " " + JsonSerializer.Serialize(payload)); }
	public void CurrencyGiven(string givenCurrency, double amount) { Sent.Add("currency_given " + givenCurrency + " " + amount); }
	public void Purchase(string item, string currency, int cost, int quantity) { Sent.Add("purchase " + item + " " + currency + " " + cost + " " + quantity); }
	public void Iap(int quantity, string productId, double productPrice, string currency) { Sent.Add("iap " + quantity + " " + productId + " " + productPrice + " " + currency); }
	public void IapApple(int quantity, string productId, double productPrice, string currency, string receipt) { Sent.Add("iap_apple " + quantity + " " + productId + " " + productPrice + " " + currency); }

	public void GetUserResources(Action<Dictionary<string, Dictionary<string, string>>, string> onResult, Action<Exception> onError)
	{
		string file = Environment.GetEnvironmentVariable("SWRVE_RESOURCES_FILE");
		if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "Swrve", "userResources.json");
		string raw;
		Dictionary<string, Dictionary<string, string>> resources;
		try
		{
			raw = File.ReadAllText(file);
			resources = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(raw);
		}
		catch (Exception e)
		{
			onError(e);
			return;
		}
		onResult(resources, raw);
	}
}

public class SwrveComponent : MonoBehaviour
{
	public static SwrveComponent Instance;
	public SwrveSDK SDK = new SwrveSDK();

	void Awake() { Instance = this; }
}
