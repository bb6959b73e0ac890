using UnityEngine;
using Xunit;

// The conveyor belt.
public class ConveyorBeltTests : World
{
	[Fact]
	public void FollowsItsCurveAndRecoversFromHalfSpeed()
	{
		PlayerPrefs.SetInt("CompletedTutorial", 1);
		PlayerPrefs.SetInt("DebugTextEnabled", 1);
		Play.ToGame();
		ConveyorBelt belt = Object.FindObjectOfType<ConveyorBelt>();
		AnimationCurve curve = belt.speedCurves[ConveyorBelt.speedCurveIndex].curve;
		float Expected() { return curve.Evaluate(belt.totalGameTime / belt.gameTime) * belt.fastestSpeed; }
		Play.Frames(90);
		Assert.Equal(3f, belt.totalGameTime, 1);
		Assert.Equal(Expected(), belt.GetSpeed(), 3);
		Assert.Equal(-belt.GetSpeed(), belt.GetVelocity().z, 3);
		Assert.True(Object.FindObjectOfType<UVscroll>().renderer.material.mainTextureOffset.y > 0);
		Assert.StartsWith("Game Time: 0:03\nConveyor Speed: ", Camera.main.GetComponentInChildren<GUIText>().text);

		// half speed for 2 s: down in 0.1 s, held, back up over the last 0.5 s, and the game clock waits
		float before = belt.GetSpeed();
		belt.SetHalfSpeed();
		Play.Frames(15);
		Assert.Equal(before / 2, belt.GetSpeed(), 3);
		Assert.Equal(3f, belt.totalGameTime, 1);
		Play.Frames(45);
		Assert.Equal(Expected(), belt.GetSpeed(), 2);
		Play.Frames(30);
		Assert.Equal(4f, belt.totalGameTime, 1);
		Assert.Equal(Expected(), belt.GetSpeed(), 3);

		// a head start races the belt and turns the rebots' suction on: the bins take every item in every lane,
		// only trash flies off onto the floor, and the belt is back on its curve at the end
		Lives lives = Camera.main.GetComponent<Lives>();
		Assert.Equal(lives.maxnumLives, lives.numOfLives);
		belt.SetHeadStart();
		Play.Frames(10);
		Assert.Equal(belt.headStartSpeed, belt.GetSpeed(), 1);
		Assert.True(BinSuction.binIsSucking);
		Play.Frames(210);
		Assert.False(ConveyorBelt.headStartOn);
		Assert.Equal(Expected(), belt.GetSpeed(), 3);
		Assert.Equal(lives.maxnumLives, lives.numOfLives);
		Assert.True(StatTracking.GetStat("GameRecycled") > 0);
		Assert.DoesNotContain(Object.FindObjectsOfType<ConveyorObject>(), i => i.transform.position.y < -4.5f);	// the floor caught what flew off
	}
}
