// Stand-in for the Unity engine (UnityEngine): colliders as axis-aligned boxes, raycasts by layer mask,
// CharacterController.Move that stops on solid boxes, and trigger enters between overlapping boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}
	}

	public class ControllerColliderHit
	{
		public Transform transform { get; internal set; }
	}

	// the capsule is kept as its bounding box
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public bool detectCollisions = true;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, Math.Max(height * Math.Abs(s.y), 2 * r), 2 * r));
			}
		}

		// moves along y, then x, then z, each stopped where it would enter a solid box
		public void Move(Vector3 motion)
		{
			List<Collider> hits = new List<Collider>();
			for (int axis = 1; axis != 3; axis = axis == 1 ? 0 : axis == 0 ? 2 : 3)
			{
				float d = motion[axis];
				if (d == 0) continue;
				Bounds me = bounds;
				foreach (Collider c in Physics.All())
				{
					if (c.isTrigger || c is CharacterController || c.gameObject == gameObject) continue;
					Bounds b = c.bounds;
					bool across = true;
					for (int o = 0; o < 3; o++)
						if (o != axis && (me.max[o] <= b.min[o] || me.min[o] >= b.max[o])) across = false;
					if (!across) continue;
					float gap = d > 0 ? b.min[axis] - me.max[axis] : me.min[axis] - b.max[axis];
					if (gap < -1e-4f || gap >= Math.Abs(d)) continue;
					d = Math.Sign(d) * Math.Max(0, gap);
					if (!hits.Contains(c)) hits.Add(c);
				}
				Vector3 step = Vector3.zero;
				step[axis] = d;
				transform.position += step;
			}
			foreach (Collider c in hits)
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { transform = c.transform }, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static List<Collider> All()
		{
			List<Collider> all = new List<Collider>();
			foreach (Object o in EngineHost.FindAll(typeof(Collider)))
				if (((Collider)o).Live) all.Add((Collider)o);
			return all;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Cast(ray, 0, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Cast(ray, 0, out hit, distance, layerMask); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Cast(ray, 0, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Cast(new Ray(origin, direction), 0, out hit, distance, layerMask); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask) { return Cast(ray, radius, out hit, distance, layerMask); }

		// nearest box on the mask that the ray (grown by the sphere's radius) meets within the distance
		static bool Cast(Ray ray, float radius, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Collider c in All())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				b.extents += Vector3.one * radius;
				float d;
				if (!b.IntersectRay(ray, out d) || d > distance || d >= best) continue;
				best = d;
				hit.collider = c;
				hit.distance = d;
				hit.point = ray.GetPoint(d);
				hit.normal = Face(b, hit.point);
				hit.textureCoord = TextureCoord(b, hit.point, hit.normal);
			}
			return hit.collider != null;
		}

		static Vector3 Face(Bounds b, Vector3 p)
		{
			Vector3 n = Vector3.zero, lo = b.min, hi = b.max;
			float nearest = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (p[i] - lo[i] < nearest) { nearest = p[i] - lo[i]; n = Vector3.zero; n[i] = -1; }
				if (hi[i] - p[i] < nearest) { nearest = hi[i] - p[i]; n = Vector3.zero; n[i] = 1; }
			}
			return n;
		}

		// where on the face the point lies, 0..1 along the face's two other axes
		static Vector2 TextureCoord(Bounds b, Vector3 p, Vector3 normal)
		{
			int u = normal.x != 0 ? 2 : 0, v = normal.y != 0 ? 2 : 1;
			Vector3 lo = b.min, size = b.size;
			return new Vector2(size[u] > 0 ? (p[u] - lo[u]) / size[u] : 0, size[v] > 0 ? (p[v] - lo[v]) / size[v] : 0);
		}

		// a trigger overlapping a moving body (one with a CharacterController) tells both objects once
		internal static void CheckTriggers()
		{
			List<Collider> all = All();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if (a.GetComponent<CharacterController>() == null && b.GetComponent<CharacterController>() == null) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (touching.Contains(pair)) continue;
					if (a.Live && b.Live) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					if (a.Live && b.Live) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			touching = now;
		}
		internal static void Reset() { touching.Clear(); }
	}
}
