/*
 * Holds tunable game values as static fields with built-in defaults and overwrites them from
 * remote user resources. getUserResources starts an asynchronous request and returns an empty
 * string at once. When the success callback runs, it walks each name in itemKeys, reads named
 * attributes from that resource's dictionary, parses them and assigns the matching field or the
 * belt's speed curve index, then sets finishedGatheringResources. Code reading these fields before
 * that flag is true sees the defaults. On failure only a log line is written and the flag stays
 * false.
 */
using UnityEngine;

using System;
using System.Xml.Serialization;
using System.Collections.Generic;


public sealed class SwrveResource {
    /// <summary>
    /// Each name matches one case of the switch below. The callback indexes userResources with
    /// every one of them, so each must be present in the response or the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly string[] itemKeys = new string[]{"belt_speed_curves", "coins_given", "coin_duplicator", "sack_of_coins" , "jar_of_coins", "pail_of_coins", "jug_of_coins", "cauldron_of_coins", "handful_of_hammers", "box_of_hammers", "pile_of_hammers", "truckload_of_hammers", "ultimate_genius_bundle", "consumable_5x_multiplier", "consumable_head_start", "consumable_power_glove", "difficulty_lull", "mystery_box_content_type", "mystery_box_percentage", "pattern_collection", "safe_content_type", "safe_percentage", "social_coin_cuplicator_rental_time", "trash_pattern_lull_lengths"};
	/// <summary>
	/// Default used until mystery_box_percentage supplies float_percentage.
	/// </summary>
	public	static float MYSTERY_BOX_PERCENTAGE = 0.5f;
	/// <summary>
	/// Mystery box content weights, replaced one by one from the int_ attributes of
	/// mystery_box_content_type; an attribute absent from the response leaves its default.
	/// </summary>
	public	static int MYSTERY_BOX_WEIGHT_COIN_RUN = 200;
	public	static int MYSTERY_BOX_WEIGHT_DOUBLE_MULTIPLIER = 100;
    public  static int MYSTERY_BOX_WEIGHT_HAMMER = 50;
	public	static int MYSTERY_BOX_WEIGHT_HEART = 100;
    public  static int MYSTERY_BOX_WEIGHT_ICE = 200;
    public  static int MYSTERY_BOX_WEIGHT_OIL_SPILL = 200;
    public  static int MYSTERY_BOX_WEIGHT_POWER_GLOVE = 100;
	
	/// <summary>
	/// Safe defaults: each reward has a weight plus a minimum and maximum, all replaced from the
	/// complex_ attributes of safe_content_type.
	/// </summary>
	public	static float SAFE_PERCENTAGE = 0.05f;
	public	static int SAFE_5XMULTIPLIER_WEIGHT = 10;
	public	static int SAFE_5XMULTIPLIER_RANGE_MIN = 1;
	public	static int SAFE_5XMULTIPLIER_RANGE_MAX = 1;
	public	static int SAFE_COINBAG_WEIGHT = 80;
	public	static int SAFE_COINBAG_RANGE_MIN = 100;
	public	static int SAFE_COINBAG_RANGE_MAX = 2000;
	public	static int SAFE_GLOVE_WEIGHT = 40;
	public	static int SAFE_GLOVE_RANGE_MIN = 1;
	public	static int SAFE_GLOVE_RANGE_MAX = 10;
	public	static int SAFE_HAMMER_WEIGHT = 10;
	public	static int SAFE_HAMMER_RANGE_MIN = 1;
	public	static int SAFE_HAMMER_RANGE_MAX = 10;
	public	static int SAFE_HEADSTART_WEIGHT = 10;
	public	static int SAFE_HEADSTART_RANGE_MIN = 1;
	public	static int SAFE_HEADSTART_RANGE_MAX = 1;
	
	/// <summary>
	/// Default prices in game currency, replaced from the int_price attribute of the matching
	/// consumable resource.
	/// </summary>
	public	static int INGAME_CURRENCY_5XMULTIPLIER = 4000;
	public	static int INGAME_CURRENCY_HEADSTART = 1500;
	public	static int INGAME_CURRENCY_POWER_GLOVE = 850;
	
	/// <summary>
	/// Lull lengths, replaced from the float_time attributes of difficulty_lull and
	/// trash_pattern_lull_lengths.
	/// </summary>
	public	static float LULL_TIME_DIFFICULTY = 6;
	public	static float LULL_TIME_PATTERN = 1;

	/// <summary>
	/// Default store product IDs; each is replaced by the string_iap_id attribute of the resource
	/// with the matching name.
	/// </summary>
	public	static string IAP_COIN_DUPLICATOR = "com.elrera.scrapsquad.coin_duplicator_a";
	public	static string IAP_SACK_OF_COINS = "com.elrera.scrapsquad.sack_of_coins_a";
	public	static string IAP_JAR_OF_COINS = "com.elrera.scrapsquad.jar_of_coins_a";
	public	static string IAP_PAIL_OF_COINS = "com.elrera.scrapsquad.pail_of_coins_a";
	public	static string IAP_JUG_OF_COINS = "com.elrera.scrapsquad.jug_of_coins_a";
	public	static string IAP_CAULDRON_OF_COINS = "com.elrera.scrapsquad.cauldron_of_coins_a";
	public	static string IAP_HANDFUL_OF_HAMMERS = "com.elrera.scrapsquad.handful_of_hammers_a";
	public	static string IAP_BOX_OF_HAMMERS = "com.elrera.scrapsquad.box_of_hammers_a";
	public	static string IAP_PILE_OF_HAMMERS = "com.elrera.scrapsquad.pile_of_hammers_a";
	public	static string IAP_TRUCKLOAD_OF_HAMMERS = "com.elrera.scrapsquad.truckload_of_hammers_a";
	public	static string IAP_ULTIMATE_GENIUS_BUNDLE = "com.elrera.scrapsquad.ultimate_genius_bundle_a";
		
	/// <summary>
	/// Fixed item IDs; no case below assigns them, unlike the store product IDs above.
	/// </summary>
	public	static string ITEM_ID_COIN_DUPLICATOR = "coin_duplicator";
	public	static string ITEM_ID_SACK_OF_COINS = "sack_of_coins";
	public	static string ITEM_ID_JAR_OF_COINS = "jar_of_coins";
	public	static string ITEM_ID_PAIL_OF_COINS = "pail_of_coins";
	public	static string ITEM_ID_JUG_OF_COINS = "jug_of_coins";
	public	static string ITEM_ID_CAULDRON_OF_COINS = "cauldron_of_coins";
	public	static string ITEM_ID_HANDFUL_OF_HAMMERS = "handful_of_hammers";
	public	static string ITEM_ID_BOX_OF_HAMMERS = "box_of_hammers";
	public	static string ITEM_ID_PILE_OF_HAMMERS = "pile_of_hammers";
	public	static string ITEM_ID_TRUCKLOAD_OF_HAMMERS = "truckload_of_hammers";
	public	static string ITEM_ID_ULTIMATE_GENIUS_BUNDLE = "ultimate_genius_bundle";
	
	/// <summary>
	/// Replaced from coins_given, social_coin_cuplicator_rental_time and pattern_collection
	/// respectively.
	/// </summary>
	public	static float COIN_CONVERSION_PERCENTAGE = 1f;
	public	static int COIN_DUPLICATOR_GAME_COUNT = 1;
	public	static int PATTERN_INDEX = 0;

	/// <summary>
	/// Set true only at the end of a successful callback; nothing in this class sets it back to
	/// false.
	/// </summary>
	public	static bool finishedGatheringResources = false;

	public static string getUserResources() {
		// The first lambda runs on success with resources keyed by name and then attribute; the
		// raw string is not used. The second runs on failure.
		SwrveComponent.Instance.SDK.GetUserResources((Dictionary<string, Dictionary<string, string>> userResources, string userResourcesRaw) => {
            // One out variable shared by every TryGetValue below.
            string value;
            foreach (string itemKey in itemKeys) {
                switch (itemKey) {
                    case "belt_speed_curves":
                        // An absent attribute leaves the current value unchanged; a present but
                        // non-numeric one makes int.Parse throw, which ends the loop before
                        // finishedGatheringResources is set.
                        if (userResources[itemKey].TryGetValue("int_index", out value)){
                            // Writes a static on ConveyorBelt rather than a field of this class.
                            ConveyorBelt.speedCurveIndex = int.Parse(value);
                        }
                        break;
                    case "coins_given":
                        if (userResources[itemKey].TryGetValue("float_rate", out value)){
                            // InvariantCulture makes the dot the decimal separator whatever the
                            // device locale, so "0.5" parses as one half everywhere.
                            COIN_CONVERSION_PERCENTAGE = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    case "coin_duplicator":
                        // Each store product case copies string_iap_id into its field without
                        // parsing.
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_COIN_DUPLICATOR = value;
                        }
                        break;
					case "sack_of_coins":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_SACK_OF_COINS = value;
                        }
                        break;
					case "jar_of_coins":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_JAR_OF_COINS = value;
                        }
                        break;
					case "pail_of_coins":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_PAIL_OF_COINS = value;
                        }
                        break;
					case "jug_of_coins":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_JUG_OF_COINS = value;
                        }
                        break;
					case "cauldron_of_coins":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_CAULDRON_OF_COINS = value;
                        }
                        break;
					case "handful_of_hammers":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_HANDFUL_OF_HAMMERS = value;
                        }
                        break;
					case "box_of_hammers":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_BOX_OF_HAMMERS = value;
                        }
                        break;
					case "pile_of_hammers":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_PILE_OF_HAMMERS = value;
                        }
                        break;
					case "truckload_of_hammers":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_TRUCKLOAD_OF_HAMMERS = value;
                        }
                        break;
					case "ultimate_genius_bundle":
                        if (userResources[itemKey].TryGetValue("string_iap_id", out value)) {
                            IAP_ULTIMATE_GENIUS_BUNDLE = value;
                        }
                        break;
                    case "consumable_5x_multiplier":
                        // Prices come from int_price and are parsed as whole numbers.
                        if (userResources[itemKey].TryGetValue("int_price", out value)){
                            INGAME_CURRENCY_5XMULTIPLIER = int.Parse(value);
                        }
						break;
                    case "consumable_head_start":
                        if (userResources[itemKey].TryGetValue("int_price", out value)){
                            INGAME_CURRENCY_HEADSTART = int.Parse(value);
                        }
						break;
                    case "consumable_power_glove":
                        if (userResources[itemKey].TryGetValue("int_price", out value)){
                            INGAME_CURRENCY_POWER_GLOVE = int.Parse(value);
                        }
						break;
					case "difficulty_lull":
                        if (userResources[itemKey].TryGetValue("float_time", out value)){
							LULL_TIME_DIFFICULTY = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
						break;
                    case "mystery_box_content_type":
                        // Each of the seven weights is read on its own, so the response may carry
                        // any subset of them.
                        if (userResources[itemKey].TryGetValue("int_coinrun", out value)){
							MYSTERY_BOX_WEIGHT_COIN_RUN = int.Parse(value);
                        }
                        if (userResources[itemKey].TryGetValue("int_doublemultiplier", out value)){
							MYSTERY_BOX_WEIGHT_DOUBLE_MULTIPLIER = int.Parse(value);
                        }
                        if (userResources[itemKey].TryGetValue("int_hammer", out value)){
							MYSTERY_BOX_WEIGHT_HAMMER = int.Parse(value);
                        }
                        if (userResources[itemKey].TryGetValue("int_heart", out value)){
							MYSTERY_BOX_WEIGHT_HEART = int.Parse(value);
                        }
                        if (userResources[itemKey].TryGetValue("int_ice", out value)){
							MYSTERY_BOX_WEIGHT_ICE = int.Parse(value);
                        }
						if (userResources[itemKey].TryGetValue("int_oilspill", out value)){
							MYSTERY_BOX_WEIGHT_OIL_SPILL = int.Parse(value);
                        }
						if (userResources[itemKey].TryGetValue("int_powergloves", out value)){
							MYSTERY_BOX_WEIGHT_POWER_GLOVE = int.Parse(value);
                        }
						break;
					case "mystery_box_percentage":
                        if (userResources[itemKey].TryGetValue("float_percentage", out value)){
							MYSTERY_BOX_PERCENTAGE = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
						break;
					case "pattern_collection":
                        // The index arrives as int_index, the same attribute name
                        // belt_speed_curves uses.
                        if (userResources[itemKey].TryGetValue("int_index", out value)){
							PATTERN_INDEX = int.Parse(value);
                        }
						break;
                    case "safe_content_type":
						// Reused by the five complex_ attributes below, each in the form
						// min,max_weight.
						string[] values;
                        if (userResources[itemKey].TryGetValue("complex_5xmultiplier", out value)){
							// Example: "100,2000_80" splits on the underscore into "100,2000" and
							// "80", giving weight 80, then on the comma into minimum 100 and
							// maximum 2000.
							values = value.Split('_');
							// A value without both an underscore and a comma has too few parts and
							// throws IndexOutOfRangeException.
							SAFE_5XMULTIPLIER_WEIGHT = int.Parse(values[1]);
							values = values[0].Split(',');
							SAFE_5XMULTIPLIER_RANGE_MIN = int.Parse(values[0]);
							SAFE_5XMULTIPLIER_RANGE_MAX = int.Parse(values[1]);
                        }
                        if (userResources[itemKey].TryGetValue("complex_coinbag", out value)){
							values = value.Split('_');
							SAFE_COINBAG_WEIGHT = int.Parse(values[1]);
							values = values[0].Split(',');
							SAFE_COINBAG_RANGE_MIN = int.Parse(values[0]);
							SAFE_COINBAG_RANGE_MAX = int.Parse(values[1]);
                        }
                        if (userResources[itemKey].TryGetValue("complex_glove", out value)){
							values = value.Split('_');
							SAFE_GLOVE_WEIGHT = int.Parse(values[1]);
							values = values[0].Split(',');
							SAFE_GLOVE_RANGE_MIN = int.Parse(values[0]);
							SAFE_GLOVE_RANGE_MAX = int.Parse(values[1]);
                        }
                        if (userResources[itemKey].TryGetValue("complex_hammer", out value)){
							values = value.Split('_');
							SAFE_HAMMER_WEIGHT = int.Parse(values[1]);
							values = values[0].Split(',');
							SAFE_HAMMER_RANGE_MIN = int.Parse(values[0]);
							SAFE_HAMMER_RANGE_MAX = int.Parse(values[1]);
                        }
                        if (userResources[itemKey].TryGetValue("complex_headstart", out value)){
							values = value.Split('_');
							SAFE_HEADSTART_WEIGHT = int.Parse(values[1]);
							values = values[0].Split(',');
							SAFE_HEADSTART_RANGE_MIN = int.Parse(values[0]);
							SAFE_HEADSTART_RANGE_MAX = int.Parse(values[1]);
                        }
						break;
					case "safe_percentage":
                        if (userResources[itemKey].TryGetValue("float_percentage", out value)){
							// Parsed with InvariantCulture like the other float attributes.
							SAFE_PERCENTAGE = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
						break;
					case "social_coin_cuplicator_rental_time":
                        // This case label must match its entry in itemKeys character for
                        // character, or the value is never read.
                        if (userResources[itemKey].TryGetValue("int_games", out value)){
							COIN_DUPLICATOR_GAME_COUNT = int.Parse(value);
                        }
						break;
					case "trash_pattern_lull_lengths":
                        if (userResources[itemKey].TryGetValue("float_time", out value)){
							LULL_TIME_PATTERN = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        }
						break;
                }
            }
			// Reached only after every name in itemKeys has been handled without an exception.
			finishedGatheringResources = true;
        }, (Exception exp) => {
            // Failure only logs; every field keeps its default or earlier value and the flag is
            // not set.
            UnityEngine.Debug.Log("Test Resources did not load.");
        });
		// The return value carries no data; results arrive later through the static fields.
		return string.Empty;
	}
}
