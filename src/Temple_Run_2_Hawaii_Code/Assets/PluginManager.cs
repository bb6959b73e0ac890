/*
 * Builds the plugin store from pluginCollection: one row per plugin, a section divider every three
 * plugins, and a lock overlay over each section after the first. It then manages the two equipped
 * slots and purchases. Start restores the slots from the LeftPlugin and RightPlugin prefs, and
 * every slot change goes through UpdateSelectedPlugins, which sets the belt sprites and pushes
 * both slots to CloudAccess. Buying charges coins, stores the unlock, equips into a free slot and
 * calls UpdateUnlocks to lift overlays and rename section headers.
 */
using UnityEngine;

public class PluginManager : MonoBehaviour {

	/// <summary>
	/// Index 0 is the left slot and index 1 the right; null marks an empty slot.
	/// </summary>
	private PluginRow[] equippedPlugins;
	/// <summary>
	/// Holds a row waiting for the player to pick which full slot it replaces; closePluginPopUp
	/// clears it.
	/// </summary>
	private PluginRow pluginToSwap;
	public UISprite leftPluginUISprite, rightPluginUISprite, popOverReplaceDialog;
	public PluginRow AlchemyRow, XrayRow, TWERow, MuckConverterRow, OilBGoneRow, MysteriosoRow, TrashStacker, Mysterioso, Levitator, TrickleCharger, FlashBundler, SafetyBot, LifeSaver;
	public UISprite[] greyOuts;
	public SectionDivider[] sectionDividers;
	public StoreManager storeMan;

	public PluginCollection pluginCollection;
	public PluginRow activeRowPrefab, passiveRowPrefab;
	public SectionDivider sectionDividerPrefab;
	public UISprite sectionLockPrefab;
	public UITable masterTable;
	public UIScrollView scrollView;

	/// <summary>
	/// UpdateUnlocks counts "&lt;prefix&gt;IsUnlocked" keys from this list, while BuyPlugin writes
	/// pluginName + "IsUnlocked", so a purchase counts only when the plugin's name appears here.
	/// </summary>
	public string[] pluginPrefixes = {"Xray", "Alchemy", "TWE", "OilBGone", "MuckConverter", "Mysterioso", "TrashStacker", "Levitator", "SavingThrow", "TrickleCharger", "FlashBundler", "SafetyBot", "LifeSaver"};

	public PluginRow[] allInstantiatedRows;


	void Start () {
		equippedPlugins = new PluginRow[2];
		GeneratePluginRows();

		for(int i=0;i<equippedPlugins.Length; i++)
		{
			string id;
			if(i==0) id="LeftPlugin"; else id = "RightPlugin";
			// "Empty" marks a free slot; the stored value is matched against row object names, and
			// the last child whose name contains it wins.
			if(PlayerPrefs.GetString(id, "Empty") != "Empty")
			{
				string pluginName = PlayerPrefs.GetString(id);
				foreach (Transform trans in masterTable.transform) {
					if (trans.gameObject.name.Contains(pluginName))
						equippedPlugins[i] = trans.GetComponent<PluginRow>();
				}
				equippedPlugins[i].setTextEquipped();
			}else{
				CloudAccess.SetString(id,"Empty");
			}
		}
		Debug.Log ("PLUGIN SPRITE TO UPGRADE_DEGREE");
		// Both sprites start as the empty-slot icon; UpdateSelectedPlugins then replaces them for
		// filled slots.
		leftPluginUISprite.spriteName = "upgrade_degree";
		rightPluginUISprite.spriteName = "upgrade_degree";
		UpdateSelectedPlugins();
		UpdateUnlocks();
	}

	void Update () {
	}

	public void UpdateSelectedPlugins()
	{
		for (int i = 0; i < equippedPlugins.Length; i++)
		{
			UISprite theSprite;
			string prefixString;
			if (i == 0)
			{
				theSprite = leftPluginUISprite;
				prefixString = "LeftPlugin";
			}
			else
			{
				theSprite = rightPluginUISprite;
				prefixString = "RightPlugin";
			}

			if (equippedPlugins[i] != null)
			{
				Debug.Log("PLUGIN SPRITE SET TO " + equippedPlugins[i].pluginIconSprite.spriteName);
				theSprite.spriteName = equippedPlugins[i].pluginIconSprite.spriteName;
				CloudAccess.SetString(prefixString, equippedPlugins[i].GetPluginType());
				CloudAccess.PrepareAndSendToCloud();
			}
			else
			{
				Debug.Log ("PLUGIN SPRITE SET TO UPGRADE_DEGREE, empty");
				theSprite.spriteName = "upgrade_degree";
				CloudAccess.SetString(prefixString, "Empty");
				CloudAccess.PrepareAndSendToCloud();
			}
		}
	}


	public void EquipPlugin(PluginRow row)
	{
		MasterAudio.PlaySound("HUD_Equip_Plugin_mhm");

		//We just Equip em if there's an empty slot.
		int emptySlot = HasEmptySlot();
		// With both slots full nothing is equipped yet; the row waits in pluginToSwap until
		// ActiveBeltPluginTapped names a slot.
		if(emptySlot == -1)
		{
			NGUITools.SetActive(popOverReplaceDialog.gameObject, true);
			pluginToSwap = row;
		}
		else
		{
			equippedPlugins[emptySlot] = row;
			row.Equip();
		}
		UpdateSelectedPlugins();
	}

	private int HasEmptySlot()
	{
		// Returns the first free index, so the left slot fills before the right; -1 means both are
		// full.
		int emptySlot = -1;
		for( int i = 0; i < equippedPlugins.Length; i++)
		{
			if( equippedPlugins[i] == null)
			{
				emptySlot = i;
				break;
			}
		}
		return emptySlot;
	}

	public void UnequipPlugin(PluginRow row)
	{		
		MasterAudio.PlaySound("HUD_UnEquip_Plugin_mhm");
		for( int i = 0; i < equippedPlugins.Length; i++)
		{
			// Matches by plugin type rather than by reference, clearing every slot that holds the
			// same type.
			if(equippedPlugins[i] != null && equippedPlugins[i].GetPluginType() == row.GetPluginType())
			{
				row.UnEquip();
				equippedPlugins[i] = null;
			}
		}
		UpdateSelectedPlugins();
	}

	public void SwapPlugins()
	{
		PluginRow temp = equippedPlugins[0];
		equippedPlugins[0] = equippedPlugins[1];
		equippedPlugins[1] = temp;
		UpdateSelectedPlugins();
	}

	public void ActiveBeltPluginTapped(string LeftOrRight)
	{
		if(pluginToSwap != null)
		{
			int slot;
			// Any string other than "left" selects the right slot.
			if(LeftOrRight == "left")
			{
				slot = 0;
			}else
			{
				slot = 1;
			}
		
			// Unequipping frees the chosen slot, and since the other slot is full, EquipPlugin's
			// first-empty search lands exactly there.
			UnequipPlugin(equippedPlugins[slot]);
			EquipPlugin(pluginToSwap);
			closePluginPopUp();
		}	
	}

	public void closePluginPopUp()
	{
		MasterAudio.PlaySound("HUD_TAB_CLOSED");
		NGUITools.SetActive(popOverReplaceDialog.gameObject, false);
		pluginToSwap = null;
	}

	public void UpdateUnlocks()
	{

		int numUnlocked = 0;
		for(int i = 0; i < pluginPrefixes.Length; i++)
		{
			numUnlocked += PlayerPrefs.GetInt(pluginPrefixes[i] + "IsUnlocked", 0);
		}

		// One overlay lifts for every two unlocks; e.g. five unlocks hide greyOuts[0] and [1].
		// Indices past the array are ignored.
		int numToShow = numUnlocked/2;
		for( int i = 0; i < numToShow; i++)
		{
			if( i < greyOuts.Length)
			{
				NGUITools.SetActive(greyOuts[i].gameObject, false);
			}
		}

		//Section Header names.
		int targetCoinPurchases = 0;
		int currSection = 1;
		foreach( SectionDivider currDivider in sectionDividers)
		{
			// Section k needs 2*(k-1) unlocks. With three unlocks, sections 1 and 2 show their
			// names, section 3 shows the one-more text, and section 4 shows 3 more.
			if( numUnlocked >=targetCoinPurchases)
			{
				string newSectionDividerName = Language.Get("SECTION_X");
				newSectionDividerName = newSectionDividerName.Replace("{X}", currSection.ToString());
				currDivider.sectionName.text = newSectionDividerName;
			}else
			{
				string newSectionDividerName = Language.Get("BUY_X_MORE_PLUGINS_TO_UNLOCK");
				if( (targetCoinPurchases - numUnlocked) == 1)
				{
					newSectionDividerName = Language.Get("BUY_1_MORE_PLUGIN_TO_UNLOCK");
				}else
				{
					newSectionDividerName = newSectionDividerName.Replace("{X}", ""+(targetCoinPurchases - numUnlocked));
				}
				currDivider.sectionName.text = newSectionDividerName;
			}
			currSection++;
			targetCoinPurchases += 2;

		}

	}

	public void BuyPlugin(PluginRow pluginRow)
	{		
		// The row decides affordability. The balance is read from PlayerPrefs and the lowered
		// value is written through CloudAccess before the unlock flag is stored and pushed.
		if (pluginRow.isAffordable())
		{
			MasterAudio.PlaySoundAndForget("HUD_Buy_Button_mhm");
			
			//Process Payment
			CloudAccess.SetInt("NumCoins", PlayerPrefs.GetInt("NumCoins") - pluginRow.coinPrice);

			SwrveMachine.singleton.SendPurchaseEvent(pluginRow.pluginName + "Purchase", "Coins", pluginRow.coinPrice, 1);

			ParticlePlayer.instance.EmitParticles("SU Coin 4x4 Burst Multi",pluginRow.buyButton.transform.position);
			
			//Unlock.
			CloudAccess.SetInt(pluginRow.pluginName + "IsUnlocked", 1);
			CloudAccess.PrepareAndSendToCloud();
					
			// The stat key uses the enum name, e.g. "ActivePurchase" or "PassivePurchase".
			StatTracking.AddStat(pluginRow.myPluginType+"Purchase", 1);
			StatTracking.AddStat("AnyPurchase");
			
			// With no free slot, the row only switches to an Equip label for equipping later.
			if (HasEmptySlot() > -1)
			{
				EquipPlugin(pluginRow);
			
			}else
			{
				pluginRow.statusLabel.text = Language.Get("EQUIP");
				NGUITools.SetActive(pluginRow.buyCoinSprite.gameObject, false);
			}	
			pluginRow.isPurchaseable = false;
			pluginRow.checkAffordableBadge();
			if (pluginRow.upgradeDots != null)
			{
				NGUITools.SetActive(pluginRow.upgradeDots.upgradeButton.gameObject, true);
			}
			
			storeMan.UpdateLabels();
			UpdateUnlocks();	

			if(MenuTutorialManager.isDoingPurchaseActivePluginTutorial())
				MenuTutorialManager.FinishPurchaseActivePluginTutorial();

		}else
		{
			// An unaffordable purchase opens the cash dialog found on MainMenuPanel instead.
			UIControls controls = GameObject.Find("MainMenuPanel").GetComponent<UIControls>();
			controls.OpenCashDialog();
		}
	}

	public void checkAffordableBadges()
	{
		foreach( PluginRow row in allInstantiatedRows)
		{
			row.checkAffordableBadge();
		}
	}

	private void GeneratePluginRows()
	{
		// Rounds up to one divider per started group of three; e.g. 13 plugins give (13+2)/3 = 5.
		sectionDividers = new SectionDivider[(pluginCollection.plugins.Length + 2)/3];
		int sectionDividersAlloted = 0;
		int pluginRowCounter = 0;
		int fadeCounter =0; //Used for setting up the mask thats turned off/on as rewards are unlocked.
		allInstantiatedRows = new PluginRow[pluginCollection.plugins.Length];
		int lockDepth =82;
		for (int i = 0; i < pluginCollection.plugins.Length; i++)
		{
			Plugin currPlugin = pluginCollection.plugins[i];
			PluginRow pluginRow;
			if(i%3 == 0)
			{//New Section Start.
				SectionDivider newSection = NGUITools.AddChild (masterTable.gameObject, sectionDividerPrefab.gameObject).GetComponent<SectionDivider>();
				sectionDividers[sectionDividersAlloted] = newSection;
				sectionDividersAlloted++;
				// Divider and row names carry the running counter, with .0 on the divider and .1
				// on the row of the same index.
				newSection.name = pluginRowCounter+".0 - " + newSection.name;

				newSection.sectionName.text = "Section " + ((i/3) + 1);
			}

			// Only active rows get an upgrade description and an upgradeDots type; passive rows
			// skip both.
			if(currPlugin.myPluginType == Plugin.pluginType.Active)
			{
				pluginRow = NGUITools.AddChild(masterTable.gameObject, activeRowPrefab.gameObject).GetComponent<PluginRow>();
				allInstantiatedRows[i] = pluginRow;
				pluginRow.name = pluginRowCounter+".1 - " + currPlugin.gameObject.name;
				pluginRow.pluginNameLabel.GetComponent<NGUILocalizeM2H>().key = currPlugin.pluginNameKey;
				pluginRow.pluginNameLabel.GetComponent<NGUILocalizeM2H>().sheet = currPlugin.pluginSheet;
				pluginRow.pluginName = currPlugin.name;
				pluginRow.pluginDescriptionLabel.GetComponent<NGUILocalizeM2H>().key = currPlugin.pluginDescriptionKey;
				pluginRow.pluginDescriptionLabel.GetComponent<NGUILocalizeM2H>().sheet = currPlugin.pluginSheet;

				pluginRow.myPluginManager = this;
				pluginRow.coinPrice = currPlugin.coinPrice;
				pluginRow.pluginIconSprite.spriteName = currPlugin.spriteName;
				pluginRow.upgradeDescriptionLabel.text = Language.Get(currPlugin.pluginNameKey + "_UPGRADE_DESC",currPlugin.pluginSheet);
				pluginRow.upgradeDots.upgradeType = currPlugin.upgradeType;

			}else
			{
				pluginRow = NGUITools.AddChild(masterTable.gameObject, passiveRowPrefab.gameObject).GetComponent<PluginRow>();
				allInstantiatedRows[i] = pluginRow;
				pluginRow.gameObject.name = pluginRowCounter+".1 - " + currPlugin.gameObject.name;
				pluginRow.pluginNameLabel.GetComponent<NGUILocalizeM2H>().key = currPlugin.pluginNameKey;
				pluginRow.pluginNameLabel.GetComponent<NGUILocalizeM2H>().sheet = currPlugin.pluginSheet;
				pluginRow.pluginName = currPlugin.name;
				pluginRow.pluginDescriptionLabel.GetComponent<NGUILocalizeM2H>().key = currPlugin.pluginDescriptionKey;
				pluginRow.pluginDescriptionLabel.GetComponent<NGUILocalizeM2H>().sheet = currPlugin.pluginSheet;
				pluginRow.myPluginManager = this;
				pluginRow.coinPrice = currPlugin.coinPrice;
				pluginRow.pluginIconSprite.spriteName = currPlugin.spriteName;
			}
			// True for i = 5, 8, 11 and so on, so each overlay spans a section from its first row
			// (i-2) to its last, and the first section, rows 0 to 2, never gets one. greyOuts must
			// already hold enough entries, since it is written by index.
			if(i%3 == 2 && i > 3)
			{
				UISprite lockOverlay = NGUITools.AddChild(scrollView.gameObject, sectionLockPrefab.gameObject).GetComponent<UISprite>();
				lockOverlay.gameObject.name = i + " Lock Overlay";
				greyOuts[fadeCounter] = lockOverlay;
				fadeCounter++;
				//SetUp the anchor
				lockOverlay.topAnchor.target = allInstantiatedRows[i-2].transform;
				lockOverlay.topAnchor.absolute = 26;
				lockOverlay.bottomAnchor.target = allInstantiatedRows[i].transform;
				lockOverlay.bottomAnchor.absolute = -173;
				// Depth rises from 82 with each overlay, so later overlays draw above earlier
				// ones.
				lockOverlay.depth = lockDepth;
				lockDepth++;
			}
			pluginRowCounter++;
		}
		masterTable.Reposition();
		UpdateUnlocks();
	}
}
