/*
 * Describes one item that can appear on the belt: its material category, rarity, points, sprite,
 * unlock state and menu data, plus a localized label for its rarity.
 */
using UnityEngine;

public class BeltItem : MonoBehaviour {

	///Types
	public enum Category
	{
		Paper, Glass, Plastic, Metal
	}
	
	public enum Rarity
	{
		VeryCommon, Common, LessCommon, Uncommon, Rare, ExtremelyRare, UltraRare
	}

	//Fields
	public string itemName;
	public Category category;
	public Rarity rarity;
	public int pointValue;
	public string spriteName;
	public string description;
	public int objectIndex;
	public string missionsMenuResource;
	public float missionsMenuScale = 100f;
	public bool isUnlocked;
	public bool isRare;

	/// <summary>
	/// Maps each rarity to its localization key and returns the looked-up text; a value outside the
	/// enum gives an empty string.
	/// </summary>
	public string GetRarityAsString(){
		switch(rarity){
			case Rarity.Common:
				return Language.Get("COMMON");
			case Rarity.ExtremelyRare:
				return Language.Get("EXTREMELY_RARE");
			case Rarity.LessCommon:
				return Language.Get("LESS_COMMON");
			case Rarity.Rare:
				return Language.Get("RARE");
			case Rarity.UltraRare:
				return Language.Get("ULTRA_RARE");
			case Rarity.Uncommon:
				return Language.Get("UNCOMMON");
			case Rarity.VeryCommon:
				return Language.Get("VERY_COMMON");
			default:
				return "";
		}
	}
}
