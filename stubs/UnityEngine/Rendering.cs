// Stand-in for the Unity engine (UnityEngine): cameras with a simple projection, renderers, materials,
// textures with pixels, particle systems, text meshes, animators and gizmos. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;

		// the enabled camera tagged MainCamera
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.FindAll(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera")) return (Camera)o;
				return null;
			}
		}
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		// half the view's height at distance z in front of the camera
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x - 0.5f) * 2 * h * aspect, (v.y - 0.5f) * 2 * h, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0) h = 1e-6f;
			return new Vector3(local.x / (2 * h * aspect) + 0.5f, local.y / (2 * h) + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, farClipPlane));
			return new Ray(near, far - near);
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		Texture2D() { }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			Color[] block = new Color[w * h];
			for (int j = 0; j < h; j++)
				Array.Copy(pixels, (y + j) * width + x, block, j * w, w);
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++)
				Array.Copy(colors, j * w, pixels, (y + j) * width + x, w);
		}
		public void Apply() { }
	}

	public class Shader : Object
	{
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[] { new Material() };
		public bool isVisible = true;
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new Material[] { value }; } }
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class AudioListener : Behaviour
	{
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public float startLifetime = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { Stop(); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public struct AnimatorStateInfo
	{
		internal string fullName;
		public float normalizedTime { get; internal set; }
		public int nameHash { get { return Animator.StringToHash(fullName); } }
		public bool IsName(string name) { return name == fullName || "Base Layer." + name == fullName; }
	}

	// No controller assets came along: a bool set true moves to the state of that name
	// ("JumpOff" -> "Base Layer.JumpOff"), set false back to the default state the host gives;
	// normalizedTime advances by time over stateLength.
	public class Animator : Behaviour
	{
		public string defaultState = "Base Layer.Idle";
		public float stateLength = 1f;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		string state;
		float time;

		string State { get { return state ?? defaultState; } }

		public static int StringToHash(string name)
		{
			int h = unchecked((int)2166136261);
			foreach (char ch in name) h = unchecked((h ^ ch) * 16777619);
			lock (names) names[h] = name;
			return h;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			if (value) Play(name);
			else if (State == "Base Layer." + name) Play(defaultState);
		}
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void Play(string stateName)
		{
			state = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
			StringToHash(state);
			time = 0;
		}
		public void Play(int stateNameHash)
		{
			string name;
			lock (names) names.TryGetValue(stateNameHash, out name);
			if (name != null) Play(name);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { fullName = State, normalizedTime = time / stateLength };
		}
		void Update() { time += Time.deltaTime; }
	}
}
