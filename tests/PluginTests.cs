using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The plugins on either side of the belt.
public abstract class PluginWorld : World
{
	protected static ConveyorPlugin Equip(string left, string right = "Empty")
	{
		PlayerPrefs.SetString("LeftPlugin", left);
		PlayerPrefs.SetString("RightPlugin", right);
		InGame();
		return GameObject.Find("Left").GetComponent<SelectPlugin>().selectedPlugin;
	}

	protected static void Tap(Vector3 at)
	{
		Play.Touch(TouchPhase.Began, at);
		Play.Touch(TouchPhase.Ended, at);
	}
}

public class ActivePluginTests : PluginWorld
{
	[Fact]
	public void TappedFullTheLevitatorLiftsTheGrabPlaneThenItsChargeRunsDown()
	{
		ConveyorPlugin levitator = Equip("Levitator");
		Assert.Equal("Levitator", levitator.name);
		Assert.True(levitator.gameObject.activeInHierarchy);
		GameObject grabPlane = GameObject.Find("GrabPlane");
		SelectPlugin socket = GameObject.Find("Left").GetComponent<SelectPlugin>();
		Assert.Null(GameObject.Find("RightPluginArm"));	// no plugin for that side
		Vector3 button = levitator.transform.position;
		Assert.Equal(Language.Get("PUSH", "Tutorial"), socket.cp_message.text);
		for (int i = 0; i < 4; i++) Tap(button);
		Assert.Equal(1f, levitator.charge, 3);
		Assert.Equal(Language.Get("TAP", "Tutorial"), socket.cp_message.text);
		Assert.True(socket.nguiChargeBar.GetComponent<ChargeBarManager>().greenButtonScaleTween.enabled);
		Assert.Contains("Plugin_PowerUp_mhm", MasterAudio.Played);

		Tap(button);	// too soon after the charge filled up
		Assert.Equal(2f, grabPlane.transform.position.y, 3);
		Play.Frames(15);
		Tap(button);
		Play.Frames(5);
		Assert.Equal(3f, grabPlane.transform.position.y, 3);
		Assert.Equal(1, StatTracking.GetStat("GameLevitatorUse"));
		Assert.True(Spawn(0, 3).GetComponent<ConveyorObject>().isLevitating());	// an item in the lifted zone
		Assert.True(levitator.isChargingDown());
		Play.Frames(59);
		Assert.InRange(levitator.charge, 0.4f, 0.6f);
		Play.Frames(70);
		Assert.Equal(0f, levitator.charge);
		Assert.Equal(2f, grabPlane.transform.position.y, 3);
	}

	[Fact]
	public void ThePulledTimeWarperChargesByTheCordsLengthThenTurnsTheBeltBackAndPausesTheJunk()
	{
		ConveyorPlugin warper = Equip("TWE");
		ConveyorBelt belt = Object.FindObjectOfType<ConveyorBelt>();
		NextItem();
		Vector3 handle = warper.transform.position;
		Play.Drag(handle, handle + new Vector3(0, 0, -1), 4);
		Assert.InRange(warper.charge, 0.1f, 0.9f);	// a short cord charges a part
		Play.Drag(handle, handle + new Vector3(0, 0, -4), 4);
		Assert.True(warper.charge >= 1);
		Play.Frames(20);
		Tap(handle);
		Play.Frames(10);
		Assert.True(belt.GetSpeed() < 0);
		int items = Items().Length;
		Play.Frames(30);
		Assert.True(Items().Length <= items);
		Assert.Equal(1, StatTracking.GetStat("GameTimeWarperUse"));
	}

	[Fact]
	public void AFlashBundlerSwitchedBackAndForthBundlesTheItemsInRangeIntoStacks()
	{
		ConveyorPlugin flash = Equip("FlashBundler");
		Vector3 lever = flash.transform.position;
		Play.Drag(lever, lever + Vector3.right * 2, 1);
		Assert.Equal(0.25f, flash.charge, 3);
		Play.Drag(lever - Vector3.right * 0.5f, lever - Vector3.right * 0.55f, 1);	// a later touch that barely moves
		Assert.Equal(0.25f, flash.charge, 3);
		Play.Touch(TouchPhase.Began, lever);
		for (int swipe = 0; swipe < 4; swipe++)
			Play.Touch(TouchPhase.Moved, lever + Vector3.right * (swipe % 2 == 0 ? 2 : -2));
		Play.Touch(TouchPhase.Ended, lever);
		Assert.Equal(1f, flash.charge, 3);

		Spawn(0, 2);
		Spawn(1, 3);
		Play.Frames(20);
		Tap(lever);
		Play.Frames(2);
		Assert.Equal(2, Array.FindAll(Items(), i => i.objectType == ConveyorObject.CO_Type.Stacked && Vector3.Distance(i.transform.position, lever) < 6).Length);
		Assert.Equal(1, StatTracking.GetStat("GameFlashUse"));
	}

	[Fact]
	public void ASpunAlchemyWheelTurnsTheItemsInRangeIntoOneKind()
	{
		ConveyorPlugin alchemy = Equip("Alchemy");
		Vector3 wheel = alchemy.transform.position;
		Play.Drag(wheel + new Vector3(0.9f, 0, 0), wheel + new Vector3(0, 0, 0.9f));	// a quarter turn
		float charge = alchemy.charge;
		Assert.True(charge > 0);
		Tap(wheel - new Vector3(0.9f, 0, 0));	// a new touch further round turns nothing
		Assert.Equal(charge, alchemy.charge);
		Play.Touch(TouchPhase.Began, wheel);
		for (int step = 0; step <= 12 * 5; step++)
		{
			float a = step * Mathf.PI * 2 / 12;
			Play.Touch(TouchPhase.Moved, wheel + new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * 1.5f);
		}
		Play.Touch(TouchPhase.Ended, wheel);
		Assert.True(alchemy.charge >= 1);

		for (int slot = 0; slot < 4; slot++) Spawn(slot, 1 + slot * 0.6f);
		Play.Frames(20);
		Tap(wheel);
		Play.Frames(2);
		ConveyorObject[] near = Array.FindAll(Items(), i => Vector3.Distance(i.transform.position, wheel) < 6);
		Assert.True(near.Length >= 4);
		Assert.All(near, i => Assert.Equal(near[0].tag, i.tag));
	}
}

public class PassivePluginTests : PluginWorld
{
	[Fact]
	public void TheLifeSaverAddsAHeart()
	{
		ConveyorPlugin lifeSaver = Equip("LifeSaver");
		Lives lives = Camera.main.GetComponent<Lives>();
		Assert.Equal(3, lives.maxnumLives);
		Play.Frames(60);
		Assert.Equal(4, lives.maxnumLives);
		Assert.Equal(4, lives.numOfLives);
		Assert.Equal(1, StatTracking.GetStat("LifetimePassiveUse"));
		Assert.Equal(1, StatTracking.GetStat("GamePassivePlayWith"));	// counted as the round began, not cleared after

		Object.Destroy(lifeSaver.gameObject);	// its idle sparkle goes with it
		Play.Frames(1);
		Assert.DoesNotContain(ParticlePlayer.instance.particlesStarted, p => p != null && p.name.StartsWith("CFXM_Plugin_Lifesaver_idle"));
	}

	[Fact]
	public void TheTrickleChargerChargesThePluginOnTheOtherSide()
	{
		ConveyorPlugin levitator = Equip("Levitator", "TrickleCharger");
		Play.Frames(35);
		Assert.Equal(0.25f, levitator.charge, 3);
	}

	[Fact]
	public void TheSafetyBotSlowsTheBeltForAnItemThenRestsForItsCooldown()
	{
		Equip("SafetyBot");
		ConveyorBelt belt = Object.FindObjectOfType<ConveyorBelt>();
		Play.Frames(160);	// past its first cooldown
		float speed = belt.GetUnslowedSpeed();
		Spawn(0, 6.5f);
		Play.Frames(5);
		Assert.True(belt.GetSpeed() < speed * 0.6f);
		Play.Frames(70);
		Spawn(1, 6.5f);
		Play.Frames(5);
		Assert.Equal(belt.GetUnslowedSpeed(), belt.GetSpeed(), 2);
	}

	[Fact]
	public void TheXrayRevealsPassingBoxesAndMysteriosoLeavesNoneEmpty()
	{
		Equip("Xray", "Mysterioso");
		MysteryBox template = Object.FindObjectOfType<Generator>().items[6].GetComponent<MysteryBox>();
		Assert.Equal(0f, template.emptyRatio);
		MysteryBox box = Spawn(6, 9).GetComponent<MysteryBox>();
		Assert.False(box.isRevealed());
		Play.Until(() => box.isRevealed(), 5);
		Assert.True(box.transform.position.z < 7.5f);

	}

	[Fact]
	public void HammerizeMakesHammersLikelierInBoxes()
	{
		// no shop row sells it, so only a saved game can hold it; the game scene reads it from there
		PlayerPrefs.SetInt("CompletedTutorial", 1);
		Play.ToMenu();
		PlayerPrefs.SetString("LeftPlugin", "Hammerize");
		Play.PressPlay();
		Assert.Equal("Hammerize", GameObject.Find("Left").GetComponent<SelectPlugin>().selectedPlugin.name);
		MysteryBox.MysteryEffect hammers = Array.Find(Object.FindObjectOfType<Generator>().items[6].GetComponent<MysteryBox>().effects, e => e.effect.name == "GoldenHammer");
		Assert.Equal(62, hammers.weight);
	}

	[Fact]
	public void OilBGoneClearsOilAndIceByItself()
	{
		PlayerPrefs.SetInt("Tutorial3", 1);
		PlayerPrefs.SetInt("Tutorial4", 1);
		Equip("OilBGone");
		ConveyorObject item = Spawn(0, 2).GetComponent<ConveyorObject>();
		BoxesHold("Ice");
		Spawn(6, 2).GetComponent<ConveyorObject>().Kill();
		Play.Frames(20);
		Assert.False(item.IsIced());
		Assert.Equal(1, StatTracking.GetStat("GameMeltIceWithPlugin"));
		BoxesHold("OilSpill");
		Spawn(6, 2).GetComponent<ConveyorObject>().Kill();
		Play.Frames(10);
		Assert.False(Object.FindObjectOfType<Oil>().collider.enabled);
		Assert.Equal(1, StatTracking.GetStat("GameWipeAwayOilWithPlugin"));
	}

	[Fact]
	public void TheMuckConverterTurnsTrashIntoCoinsAndTheStackerIntoStacks()
	{
		Equip("MuckConverter", "TrashStacker");
		Spawn(4, 6.5f);
		Play.Frames(5);
		Assert.Contains(Items(), i => i.CompareTag("Coin"));
		GameObject trash = Spawn(4, 2);
		Play.Until(() => trash == null, 12);
		Assert.Contains(Items(), i => i.objectType == ConveyorObject.CO_Type.Stacked);
	}
}
