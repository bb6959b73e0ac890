// Stand-in for the Unity engine (UnityEngine): the player loop and the engine's static services.
// The host's one entry point is EngineHost: Reset() starts a fresh world, RegisterScene() says what
// each scene creates, LoadScene() loads one, and Step(dt) runs one frame: routines that waited on a
// finished load, Start, triggers, Update, coroutines, then end-of-frame destroys and level loads.
// Input is fed by the host through Input.SetTouches/SetMouse/SetKey.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		class Scene { public int index; public string name; public Action build; }
		class PendingLoad { public Scene scene; public bool additive; public AsyncOperation op; }

		static List<GameObject> objects = new List<GameObject>();
		static List<Scene> scenes = new List<Scene>();
		static List<PendingLoad> loads = new List<PendingLoad>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int building;
		static List<Component> pendingWake = new List<Component>();
		static int frame;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Exceptions the game's code threw inside engine calls (the engine logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// the other stand-ins drop their state with the world
		internal static event Action Resetting;

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			objects.Clear(); scenes.Clear(); loads.Clear(); destroys.Clear(); coroutines.Clear(); resources.Clear();
			pendingWake.Clear(); Exceptions.Clear();
			building = 0; frame = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Physics.Reset(); Random.seed = 0;
			Application.loadedLevel = 0; Application.loadedLevelName = ""; Application.platform = RuntimePlatform.LinuxPlayer;
			Application.quitRequested = false; Screen.width = 640; Screen.height = 960;
			if (Resetting != null) Resetting();
		}

		public static void RegisterScene(int index, string name, Action build)
		{
			scenes.RemoveAll(s => s.index == index);
			scenes.Add(new Scene { index = index, name = name, build = build });
		}
		internal static void RegisterResource(string path, Object obj) { resources[path] = obj; }

		/// <summary>Makes an object a prefab: kept out of the world (no messages, not found, kept across loads); its copies are live.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.ChangeHierarchy(() => g.asset = true);
			g.keepOnLoad = true;
			return g;
		}
		internal static Object FindResource(string path) { Object o; return resources.TryGetValue(path, out o) ? o : null; }

		/// <summary>Loads a registered scene now (the host's first scene; the game's own loads wait for the frame's end).</summary>
		public static void LoadScene(int index) { Load(scenes.Find(s => s.index == index), false); }

		// creates objects as a scene load does: Awake and OnEnable run once the builder has set every field
		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
			{
				List<Component> wake = new List<Component>(pendingWake);
				pendingWake.Clear();
				foreach (Component c in wake) Wake(c);
			}
		}

		public static void Step(float dt)
		{
			frame++;
			Time.Advance(dt);
			Input.BeginFrame();
			// a routine that waited on a level load goes on before the loaded objects start
			foreach (Coroutine co in coroutines.ToArray())
				if (co.LoadDone) co.Resume(frame);
			foreach (Component c in LiveComponents())
				if (c.enableSent && !c.started) Begin(c);
			Physics.CheckTriggers();
			foreach (Component c in LiveComponents())
				if (c.enableSent && !c.destroyed && !c.dying && !c.gameObject.dying && c.gameObject.activeInHierarchy)
				{
					if (!c.started) Begin(c);
					Call(c, "Update", null, false);
				}
			foreach (Coroutine co in coroutines.ToArray()) co.Resume(frame);
			coroutines.RemoveAll(co => co.done);
			EndOfFrame();
			Input.EndFrame();
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as the device does when the app leaves or returns.</summary>
		public static void ApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
		internal static void ApplicationQuit() { SendToAll("OnApplicationQuit", null); }

		static void Begin(Component c)
		{
			c.started = true;
			Call(c, "Start", null, false);
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					if (d.Key) DestroyNow(d.Key);
				}
			while (loads.Count > 0)
			{
				PendingLoad l = loads[0];
				loads.RemoveAt(0);
				Load(l.scene, l.additive);
				if (l.op != null) l.op.isDone = true;
			}
		}

		static void Load(Scene scene, bool additive)
		{
			if (scene == null) throw new ArgumentException("scene not registered");
			if (!additive)
				foreach (GameObject g in LiveObjects())
					if (g.transform.parent == null && !g.keepOnLoad && !g.destroyed) DestroyNow(g);
			Application.loadedLevel = scene.index;
			Application.loadedLevelName = scene.name;
			Time.timeSinceLevelLoad = 0;
			Build(scene.build);
			if (!additive) SendToAll("OnLevelWasLoaded", scene.index);
		}

		internal static AsyncOperation RequestLoad(object level, bool additive)
		{
			Scene scene = level is int ? scenes.Find(s => s.index == (int)level) : scenes.Find(s => s.name == (string)level);
			if (scene == null)
			{
				Debug.LogError("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			loads.Add(new PendingLoad { scene = scene, additive = additive, op = op });
			return op;
		}

		static void SendToAll(string method, object arg)
		{
			foreach (Component c in LiveComponents())
				if (!c.destroyed && c.gameObject.activeInHierarchy) Call(c, method, arg, true);
		}

		internal static void Register(GameObject g) { objects.Add(g); }
		internal static List<GameObject> LiveObjects()
		{
			objects.RemoveAll(g => g.destroyed);
			return new List<GameObject>(objects);
		}
		static List<Component> LiveComponents()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject g in LiveObjects())
				if (g.activeInHierarchy) all.AddRange(g.components);
			return all;
		}
		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found;
		}

		// ---- lifecycle ----
		internal static void Wake(Component c)
		{
			if (building > 0) { if (!pendingWake.Contains(c)) pendingWake.Add(c); return; }
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake", null, false);
				if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			}
			bool on = !(c is Behaviour) || ((Behaviour)c).enabled;
			if (on && !c.enableSent)
			{
				c.enableSent = true;
				Call(c, "OnEnable", null, false);
			}
		}
		internal static void Disabled(Component c)
		{
			if (!c.enableSent) return;
			c.enableSent = false;
			Call(c, "OnDisable", null, false);
		}

		// a destroy with no delay also stops the object's updates for the rest of the frame
		internal static void QueueDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			if (delay <= 0) obj.dying = true;
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject g = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
			if (g != null)
			{
				List<GameObject> tree = new List<GameObject>();
				g.CollectTree(tree);
				foreach (GameObject t in tree)
					foreach (Component c in t.components.ToArray()) Disabled(c);
				foreach (GameObject t in tree)
					foreach (Component c in t.components.ToArray())
						if (c.awoken && !c.destroyed) Call(c, "OnDestroy", null, false);
				foreach (GameObject t in tree)
				{
					t.destroyed = true;
					foreach (Component c in t.components) c.destroyed = true;
				}
				Transform parent = g.transform.parentTransform;
				if (parent != null) parent.children.Remove(g.transform);
			}
			else if (comp != null)
			{
				Disabled(comp);
				if (comp.awoken) Call(comp, "OnDestroy", null, false);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else
				obj.destroyed = true;
		}

		// ---- messages ----
		static MethodInfo Method(Type type, string name, bool withArg)
		{
			string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0)) { m = mi; break; }
			return methods[key] = m;
		}

		// calls a message method that takes the argument, else one that takes none; false when there is neither
		static bool Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = hasArg ? Method(c.GetType(), name, true) : null;
			object[] args = null;
			if (m != null)
			{
				Type p = m.GetParameters()[0].ParameterType;
				if (arg == null) args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				else if (p.IsInstanceOfType(arg)) args = new object[] { arg };
				else if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(p)) args = new object[] { Convert.ChangeType(arg, p) };
				else m = null;
			}
			if (m == null)
			{
				m = Method(c.GetType(), name, false);
				args = null;
			}
			if (m == null) return false;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool Send(GameObject g, string method, object value, SendMessageOptions options)
		{
			bool found = false;
			if (g.activeInHierarchy)
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && c is MonoBehaviour) found |= Call(c, method, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
			return found;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			co.Resume(-1);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		internal static int Frame { get { return frame; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingOn;
		float resumeAt;
		int lastFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		internal bool LoadDone { get { return waitingOn is AsyncOperation && ((AsyncOperation)waitingOn).isDone; } }

		bool Ready(int frame)
		{
			if (frame == lastFrame) return false;
			if (waitingOn is WaitForSeconds) return Time.time >= resumeAt;
			if (waitingOn is AsyncOperation) return ((AsyncOperation)waitingOn).isDone;
			if (waitingOn is Coroutine) return ((Coroutine)waitingOn).done;
			return true;
		}

		// runs the routine up to its next yield; stops with its object (destroyed or inactive)
		internal void Resume(int frame)
		{
			if (done) return;
			if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
			if (frame >= 0 && !Ready(frame)) return;
			lastFrame = frame < 0 ? EngineHost.Frame : frame;
			while (true)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				if (top.Current is IEnumerator) { stack.Push((IEnumerator)top.Current); continue; }
				waitingOn = top.Current;
				if (waitingOn is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitingOn).seconds;
				return;
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1f; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0;
		}
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += dt;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public Touch(int fingerId, TouchPhase phase, Vector2 position) { this.fingerId = fingerId; this.phase = phase; this.position = position; }
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static bool touchesFed;

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static bool GetMouseButtonDown(int b) { return mouse[b] && !mouseBefore[b]; }
		public static bool GetMouseButtonUp(int b) { return !mouse[b] && mouseBefore[b]; }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && keysBefore.Contains(k); }

		/// <summary>Host: the touches of the next frame (they last that one frame).</summary>
		public static void SetTouches(params Touch[] t) { touchList = t; touchesFed = true; }
		public static void SetMouse(Vector3 position, bool leftButton) { mousePosition = position; mouse[0] = leftButton; }
		public static void SetKey(KeyCode k, bool down) { if (down) keys.Add(k); else keys.Remove(k); }

		internal static void Reset()
		{
			touchList = new Touch[0]; touchesFed = false; mousePosition = Vector3.zero;
			Array.Clear(mouse, 0, 3); Array.Clear(mouseBefore, 0, 3); keys.Clear(); keysBefore.Clear();
		}
		internal static void BeginFrame() { touchesFed = false; }
		internal static void EndFrame()
		{
			if (!touchesFed) touchList = new Touch[0];
			Array.Copy(mouse, mouseBefore, 3);
			keysBefore.Clear(); keysBefore.UnionWith(keys);
		}
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static bool quitRequested { get; internal set; }

		public static void LoadLevel(int index) { EngineHost.RequestLoad(index, false); }
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, false); }
		public static void LoadLevelAdditive(int index) { EngineHost.RequestLoad(index, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.RequestLoad(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineHost.RequestLoad(index, true); }
		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			EngineHost.ApplicationQuit();
		}
	}

	// kept in memory; Save() writes them to the file that the PLAYERPREFS_FILE setting names, if any,
	// and a fresh world reads that file back
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

		internal static void Reset()
		{
			prefs.Clear();
			string file = File;
			if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file)) return;
			foreach (string line in System.IO.File.ReadAllLines(file))
			{
				string[] p = line.Split(new[] { '\t' }, 3);
				if (p.Length < 3) continue;
				string value = Uri.UnescapeDataString(p[2]);
				if (p[1] == "i") prefs[p[0]] = int.Parse(value);
				else if (p[1] == "f") prefs[p[0]] = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
				else prefs[p[0]] = value;
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static void Save()
		{
			string file = File;
			if (string.IsNullOrEmpty(file)) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in prefs)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
					+ Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// the game's Resources folder ships beside the build; what was loaded is kept by path.
		// Art did not come along: a .prefab file there stands for a blank model.
		public static Object Load(string path)
		{
			Object registered = EngineHost.FindResource(path);
			if (registered) return registered;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object loaded = file.EndsWith(".prefab")
					? EngineHost.Prefab(new GameObject(Path.GetFileName(path), typeof(MeshRenderer)))
					: new TextAsset { name = Path.GetFileName(path), text = System.IO.File.ReadAllText(file) };
				EngineHost.RegisterResource(path, loaded);
				return loaded;
			}
			return null;
		}
	}

	public static class Debug
	{
		// Log and LogWarning print nothing; errors go to stderr
		public static void Log(object message) { }
		public static void LogWarning(object message) { }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e)
		{
			EngineHost.Exceptions.Add(e);
			Console.Error.WriteLine(e);
		}
	}
}
