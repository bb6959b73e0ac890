using UnityEngine;
using Xunit;

// J1: the conveyor belt.
public class ConveyorBeltTests : World
{
	static ConveyorBelt Belt()
	{
		ConveyorBelt belt = null;
		EngineHost.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			new GameObject("GameTimeDebugText", typeof(GUIText)).transform.parent = cam.transform;
			new GameObject("BeltTexture", typeof(MeshRenderer), typeof(UVscroll));
			belt = new GameObject("ConveyorBelt", typeof(ConveyorBelt)).GetComponent<ConveyorBelt>();
			belt.forward = true;
			belt.gameTime = 10;
			belt.fastestSpeed = 5;
			belt.speedCurves = new[] { new ConveyorBelt.SpeedCurve { curve = new AnimationCurve(new Keyframe(0, 0.2f, 0.8f, 0.8f), new Keyframe(1, 1, 0.8f, 0.8f)) } };
			belt.bins = new BinSuction[0];
		});
		return belt;
	}

	[Fact]
	public void FollowsItsCurveAndRecoversFromHalfSpeed()
	{
		ConveyorBelt belt = Belt();
		Frames(30, 0.1f);
		// 3 s into a 10 s curve that rises from 0.2 to 1 of 5 units/s
		Assert.Equal(5 * (0.2f + 0.8f * 0.3f), belt.GetSpeed(), 2);
		Assert.Equal(new Vector3(0, 0, belt.GetSpeed()), belt.GetVelocity());
		float scrolled = Object.FindObjectOfType<UVscroll>().renderer.material.mainTextureOffset.y;
		Assert.True(scrolled > 0);

		belt.SetHalfSpeed();
		Frames(5, 0.1f);
		Assert.Equal(2.2f / 2, belt.GetSpeed(), 2);
		Frames(10, 0.1f);
		Assert.Equal(2.2f / 2, belt.GetSpeed(), 2);
		Assert.Equal(3.0f, belt.totalGameTime, 1);
		// after the 2 s slow-down it recovers over half a second and follows the curve again
		Frames(10, 0.1f);
		Assert.Equal(belt.GetUnslowedSpeed(), belt.GetSpeed(), 2);
		Frames(10, 0.1f);
		Assert.Equal(4.5f, belt.totalGameTime, 1);
		Assert.Equal(5 * (0.2f + 0.8f * 0.45f), belt.GetSpeed(), 1);
	}
}
