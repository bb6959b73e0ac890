using UnityEngine;
using Xunit;

// Editing a generator pattern.
public class PatternEditingTests : World
{
	[Fact]
	public void EditsObjectsOnTheClampedBoxAndCountsTheirTypes()
	{
		ObjectPattern pattern = new GameObject("Pattern", typeof(ObjectPattern)).GetComponent<ObjectPattern>();
		BoxCollider box = pattern.GetComponent<BoxCollider>();
		box.size = new Vector3(5, 3, 40);
		Play.Frames(1);
		Assert.Equal(new Vector3(2, 0, 32), box.size);

		// the box is 16 times its base length, so positions along it are kept at 1/16
		pattern.AddObject(new Vector2(0.5f, 16), 2);
		pattern.AddObject(new Vector2(-0.5f, 8), 2);
		pattern.AddObject(new Vector2(0, 0), 7);
		Assert.Equal(new Vector2(0.5f, 1), pattern.usableCOs[0].patternPos);
		Assert.Equal(1, pattern.GetTotalItemTypesUsed());

		Assert.Same(pattern.usableCOs[1], pattern.SelectObject(new Vector2(-0.5f, 9)));
		Assert.Null(pattern.SelectObject(new Vector2(1.5f, 16)));
		pattern.MoveObject(new Vector2(1, 32));
		Assert.Equal(new Vector2(1, 2), pattern.usableCOs[1].patternPos);

		pattern.RemoveObject(new Vector2(0.5f, 16));
		Assert.Equal(2, pattern.usableCOs.Length);
		Assert.Equal(-1, pattern.selectedOI);
		pattern.AddObject(new Vector2(0, 24), 0);
		Assert.Equal(2, pattern.GetTotalItemTypesUsed());
	}
}
