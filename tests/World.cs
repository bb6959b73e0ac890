using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh world of the stand-in engine.
public abstract class World
{
	protected World()
	{
		EngineHost.Reset();
	}

	protected static void Frames(int count, float dt = 1f / 30f)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Step(dt);
	}
}
