using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a fresh world: the stand-in engine's and the game's static state as at start-up.
public abstract class World
{
	static readonly Type[] gameTypes = typeof(ConveyorBelt).Assembly.GetTypes();

	protected World()
	{
		EngineHost.Reset();
		foreach (Type t in gameTypes)
		{
			if (t.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
		}
	}

	protected static void Frames(int count, float dt = 1f / 30f)
	{
		for (int i = 0; i < count; i++)
			EngineHost.Step(dt);
	}
}
