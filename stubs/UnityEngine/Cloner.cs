// Stand-in for the Unity engine (UnityEngine): Object.Instantiate. A game object is copied with its
// whole hierarchy; each script's serialized fields (public or [SerializeField]) are copied, and every
// reference into the copied hierarchy is re-pointed at the copy. Awake runs once the copy is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Action<Transform> place)
		{
			GameObject root = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (root == null) return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			EngineHost.Build(() =>
			{
				copy = CopyTree(root, null, map);
				copy.name = root.name + "(Clone)";
				copy.transform.position = root.transform.position;
				copy.transform.rotation = root.transform.rotation;
				if (place != null) place(copy.transform);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType().Assembly == typeof(Cloner).Assembly, map);
			});
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.SetActive(src.activeSelf);
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				map[c] = n;
				EngineHost.Wake(n);
			}
			foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
			return g;
		}

		// the engine's own components copy every field; the game's scripts copy what Unity serializes
		static void CopyFields(object from, object to, bool all, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!all && (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || !Serialized(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
		}

		// as the editor saves a new script: its serialized arrays and lists empty, its strings ""
		internal static void SerializedDefaults(Component c)
		{
			if (c.GetType().Assembly == typeof(Cloner).Assembly) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray && Serialized(f.FieldType)) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && Serialized(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System";
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object || v is Delegate) return v;
			Type type = v.GetType();
			if (v is Array)
			{
				Array src = (Array)v, copy = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) copy.SetValue(CopyValue(src.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "System")
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				map[v] = copy;
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsDefined(typeof(NonSerializedAttribute), false))
							f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		// materials, textures and other assets: a copy of every field, arrays copied too
		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			for (Type t = original.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v = f.GetValue(original);
					f.SetValue(copy, v is Array ? ((Array)v).Clone() : v);
				}
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
