using System;
using System.Reflection;
using UnityEngine;

// What the Unity editor does when it saves a scene: objects, their components and the inspector's fields.
// Art did not come along: every widget, particle system and model is a blank placeholder.
public static class Kit
{
	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	public static GameObject Inactive(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	public static BoxCollider Box(GameObject g, Vector3 size, string layer)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		g.layer = LayerMask.NameToLayer(layer);
		return box;
	}

	static readonly Type[] leaves =
	{
		typeof(UIWidget), typeof(UIButton), typeof(UIToggle), typeof(UIPanel), typeof(UITable), typeof(UIScrollView),
		typeof(UIProgressBar), typeof(UISpriteAnimation), typeof(UITweener), typeof(TextMesh), typeof(GUIText),
		typeof(ParticleSystem), typeof(Animator), typeof(ProgressBar)
	};

	// every empty widget, label, tween, particle system or plain object field of the script gets a blank one
	public static T Fill<T>(T script, params string[] runtimeFields) where T : Component
	{
		for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (f.GetValue(script) != null || Array.IndexOf(runtimeFields, f.Name) >= 0) continue;
				if (f.FieldType == typeof(GameObject))
					f.SetValue(script, Obj(f.Name, script.transform));
				else if (Array.Exists(leaves, l => l.IsAssignableFrom(f.FieldType)))
					f.SetValue(script, Leaf(f.FieldType, f.Name, script.transform));
			}
		return script;
	}

	public static Component Leaf(Type type, string name, Transform parent)
	{
		GameObject g = Obj(name, parent, type);
		if (type == typeof(ParticleSystem)) g.AddComponent<KillParticle>();
		if (typeof(UITweener).IsAssignableFrom(type)) g.GetComponent<UITweener>().enabled = false;
		if (typeof(UIProgressBar).IsAssignableFrom(type)) g.GetComponent<UIProgressBar>().foregroundWidget = Add<UISprite>("Foreground", g.transform);
		return g.GetComponent(type);
	}

	// an inspector field the script keeps protected
	public static void SetField(object script, string field, object value)
	{
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
	}

	public static AnimationCurve Line(float from, float to)
	{
		return new AnimationCurve(new Keyframe(0, from, to - from, to - from), new Keyframe(1, to, to - from, to - from));
	}

	// every root the scene adds goes when the other scene is loaded over it
	public static void SceneRoots(int goesOnLoadOf, Action build)
	{
		System.Collections.Generic.HashSet<Transform> before = new System.Collections.Generic.HashSet<Transform>(UnityEngine.Object.FindObjectsOfType<Transform>());
		build();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.parent == null && !before.Contains(t))
				t.gameObject.AddComponent<DestroyOnLevelLoad>().levelsToDestroyOn = new[] { goesOnLoadOf };
	}
}
