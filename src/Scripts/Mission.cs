/*
 * A mission is defined by inspector indices into the static option tables. The category picks
 * which item and action tables apply, and a time option prefixes the key. The generated key names
 * a StatTracking stat, and the mission is done once that stat reaches count. For the "Every" item
 * of regular or rare trash, each of the four material stats must reach count instead.
 * rewardMultiplierIncrease raises both the saved base multiplier and the live Score multiplier.
 */
using UnityEngine;
using System;

[Serializable]
public class Mission : MonoBehaviour
{
    /// <summary>
    /// Index into categoryOptions. It decides which of the item and action index fields below are
    /// read; the others are ignored.
    /// </summary>
    public int categoryIndex;
    public int PluginsItemsIndex;
    public int RegularTrashItemsIndex;
    public int RebotItemsIndex;
    public int RareTrashItemsIndex;
    public int RegularTrashActionsIndex;
    public int RareTrashActionsIndex;
    public int RebotActionsIndex;
    public int PluginActionsIndex;
    public int GameActionsIndex;
    public int MiscActionsIndex;

    /// <summary>
    /// Threshold the tracked stat must reach or exceed; for "Every" it applies to each material
    /// separately.
    /// </summary>
    public int count;
    public int timeOptionsIndex;

    public string nickName;
    public string description;
    public string missionKey;
    public StatTracking.WhenToClear whenToClear;
	
	public int goalValue;
	public BeltItem beltItemReward;
    public bool isComplete;
	public int fastUnlockPrice;
	public float multiplierIncreaseReward;

    // the pieces a mission key is built from
    public static string[] categoryOptions = {
        "Regular Trash",
        "Rare Trash",
        "Plugins",
        "Rebots",
        "Game",
        "Misc"
    };

    public static string[] PluginsItems = {
        "Active",
        "Passive",
        "Any"
    };

    public static string[] RegularTrashItems = {
        "Paper",
        "Plastic",
        "Glass",
        "Metal",
        "Every"
    };

    public static string[] RebotItems = {
        "Paper",
        "Plastic",
        "Glass",
        "Metal",
        "Any"
    };

    public static string[] RareTrashItems = {
        "RarePaper",
        "RarePlastic",
        "RareGlass",
        "RareMetal",
        "Every"
    };

    public static string[] RegularTrashActions = {
        "MaxCombo",
        "Recycle"
    };

    public static string[] RareTrashActions = {
        "Recycle"
    };

    public static string[] RebotActions = {
        "Fill",
        "Empty",
        "Upgrade",
        "UpgradeSpeed",
        "UpgradeCapacity",
        "MaxSpeed",
        "MaxCapacity"
    };
                                           
    public static string[] PluginActions = {
        "Purchase",
        "Use",
        "Upgrade",
        "UpgradeLevel",
        "PlayWith"
    };

    public static string[] GameActions = {
        "PlayTime",
        "Score"
    };

    public static string[] MiscActions = {
        "CollectCoin",
        "OpenSafe",
        "CrackIceManually",
        "MeltIceWithPlugin",
        "UseGlove",
        "UseHeadstart",
        "WipeAwayOil",
        "WipeAwayOilWithPlugin",
        "OpenMysteryBox",
        "UseMultiplier"
    };

    public static string[] TimeOptions = {
        "Game",
        "Daily",
        "Week",
        "Month",
        "Lifetime",
        "Mission"
    };
	
	/// <summary>
	/// The key is built once at start and rebuilt on every completion check.
	/// </summary>
	void Start () {
        GenerateMissionKey();
	}

    //build the stat key from the time option, item and action of our category
    private void GenerateMissionKey() {
        // Parts are concatenated with no separator. For example, category "Regular Trash" with
        // timeOptionsIndex 1, RegularTrashItemsIndex 0 and RegularTrashActionsIndex 1 gives
        // "DailyPaperRecycle". An index outside its table throws IndexOutOfRangeException.
        if (categoryOptions[categoryIndex] == "Regular Trash") {
            missionKey = TimeOptions[timeOptionsIndex] + RegularTrashItems[RegularTrashItemsIndex] + RegularTrashActions[RegularTrashActionsIndex];
        } else if (categoryOptions[categoryIndex] == "Rare Trash") {
            missionKey = TimeOptions[timeOptionsIndex] + RareTrashItems[RareTrashItemsIndex] + RareTrashActions[RareTrashActionsIndex];
        } else if (categoryOptions[categoryIndex] == "Plugins") {
            missionKey = TimeOptions[timeOptionsIndex] + PluginsItems[PluginsItemsIndex] + PluginActions[PluginActionsIndex];
        } else if (categoryOptions[categoryIndex] == "Rebots") {
            missionKey = TimeOptions[timeOptionsIndex] + RebotItems[RebotItemsIndex] + RebotActions[RebotActionsIndex];
        } else if (categoryOptions[categoryIndex] == "Game") {
            // Game and Misc have no item table, so the key is the time option plus the action, for
            // example "GamePlayTime".
            missionKey = TimeOptions[timeOptionsIndex] + GameActions[GameActionsIndex];
        } else if (categoryOptions[categoryIndex] == "Misc") {
            missionKey = TimeOptions[timeOptionsIndex] + MiscActions[MiscActionsIndex];
        }
    }
	
	/// <summary>
	/// Both "Every" branches return false at the first material whose stat is below count. For
	/// example, with count 5, RarePaper at 5 and RarePlastic at 4, the method returns false without
	/// reading glass or metal.
	/// </summary>
	public bool isMissionComplete() {
        //"Every" rare trash means each rare type has to reach the count
        if (categoryOptions[categoryIndex] == "Rare Trash" && RareTrashItems[RareTrashItemsIndex] == "Every") {
            // Material names are written out here and must match the key parts in RareTrashItems
            // for the stats to line up.
            string paperKey = TimeOptions[timeOptionsIndex] + "RarePaper" + RareTrashActions[RareTrashActionsIndex];
            if (StatTracking.GetStat(paperKey) < count) {
                return false;
            }

            string plasticKey = TimeOptions[timeOptionsIndex] + "RarePlastic" + RareTrashActions[RareTrashActionsIndex];
            if (StatTracking.GetStat(plasticKey) < count) {
                return false;
            }

            string glassKey = TimeOptions[timeOptionsIndex] + "RareGlass" + RareTrashActions[RareTrashActionsIndex];
            if (StatTracking.GetStat(glassKey) < count) {
                return false;
            }

            string metalKey = TimeOptions[timeOptionsIndex] + "RareMetal" + RareTrashActions[RareTrashActionsIndex];
            if (StatTracking.GetStat(metalKey) < count) {
                return false;
            }

            return true;
        }

        //same for "Every" regular trash
        if (categoryOptions[categoryIndex] == "Regular Trash" && RegularTrashItems[RegularTrashItemsIndex] == "Every") {
            // These names match the key parts in RegularTrashItems, without the "Rare" prefix.
            string paperKey = TimeOptions[timeOptionsIndex] + "Paper" + RegularTrashActions[RegularTrashActionsIndex];
            if (StatTracking.GetStat(paperKey) < count) {
                return false;
            }

            string plasticKey = TimeOptions[timeOptionsIndex] + "Plastic" + RegularTrashActions[RegularTrashActionsIndex];
            if (StatTracking.GetStat(plasticKey) < count) {
                return false;
            }

            string glassKey = TimeOptions[timeOptionsIndex] + "Glass" + RegularTrashActions[RegularTrashActionsIndex];
            if (StatTracking.GetStat(glassKey) < count) {
                return false;
            }

            string metalKey = TimeOptions[timeOptionsIndex] + "Metal" + RegularTrashActions[RegularTrashActionsIndex];
            if (StatTracking.GetStat(metalKey) < count) {
                return false;
            }

            return true;
        }

        // Rebuilding the key first means index changes made after Start still count.
        GenerateMissionKey();
      
        int stat = StatTracking.GetStat(missionKey);

        // Reaching count exactly is enough: a stat of 10 with count 10 completes the mission.
        return stat >= count;
	}
	
	public void rewardMultiplierIncrease() {
		// The new base is the PlayerPrefs value (default 1) plus the reward, written through
		// CloudAccess. For example, a saved 1.5 with a reward of 0.5 stores 2.
		CloudAccess.SetFloat("BaseMultiplier", PlayerPrefs.GetFloat("BaseMultiplier", 1) + multiplierIncreaseReward);
		
		// The running Score on the main camera, if present, gets the same increase, so the current
		// game reflects it without reloading the saved base.
		if(Camera.main != null) {
			Score aScore = Camera.main.GetComponent<Score>();
			
			if(aScore != null) {
				aScore.multiplier += multiplierIncreaseReward;
			}
		}
	}
}
