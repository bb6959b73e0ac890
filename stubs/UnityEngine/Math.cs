// Stand-in for the Unity engine (UnityEngine): the math types the game's scripts use.
// Written from the scripts' calls; see Engine.cs for the host's entry point.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return a * d; }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public void Normalize() { this = normalized; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
			return (float)Math.Acos(d) * Mathf.Rad2Deg;
		}
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
		{
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
		}
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			// critically damped spring, as the engine's own smoothing
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, dt = Time.deltaTime, k = omega * dt;
			float exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			Vector3 temp = (velocity + change * omega) * dt;
			velocity = (velocity - temp * omega) * exp;
			Vector3 result = target + (change + temp) * exp;
			if (Dot(target - current, result - target) > 0) { result = target; velocity = zero; }
			return result;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(Dot(a, b)) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			axis = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
		}
		// the engine rotates about z, then x, then y
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = (float)Math.Asin(Mathf.Clamp(-f.y, -1f, 1f));
				float ey, ez;
				if (Math.Abs(f.y) < 0.9999f)
				{
					ey = (float)Math.Atan2(f.x, f.z);
					ez = (float)Math.Atan2(r.y, u.y);
				}
				else
				{
					ey = (float)Math.Atan2(-r.z, r.x);
					ez = 0;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360f), Mathf.Repeat(ey * Mathf.Rad2Deg, 360f), Mathf.Repeat(ez * Mathf.Rad2Deg, 360f));
			}
			set { this = Euler(value); }
		}
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			forward = forward.normalized;
			if (forward == Vector3.zero)
				return identity;
			Vector3 flat = new Vector3(forward.x, 0, forward.z);
			float yaw = flat.sqrMagnitude > 1e-8f ? (float)Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg : 0;
			float pitch = (float)Math.Asin(Mathf.Clamp(-forward.y, -1f, 1f)) * Mathf.Rad2Deg;
			return Euler(pitch, yaw, 0);
		}
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Abs(float a) { return Math.Abs(a); }
		public static int Abs(int a) { return Math.Abs(a); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Floor(float v) { return (float)Math.Floor(v); }
		public static int FloorToInt(float v) { return (int)Math.Floor(v); }
		public static int CeilToInt(float v) { return (int)Math.Ceiling(v); }
		public static int RoundToInt(float v) { return (int)Math.Round(v); }
		public static float Sin(float v) { return (float)Math.Sin(v); }
		public static float Cos(float v) { return (float)Math.Cos(v); }
		public static float Repeat(float t, float length) { return t - Floor(t / length) * length; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		// the host seeds the world (EngineHost.Reset)
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color magenta { get { return new Color(1, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }
		public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
		public static Color operator *(Color a, float d) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		// cubic Hermite between neighbouring keys, held flat outside them
		public float Evaluate(float t)
		{
			if (keys == null || keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (t >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < t) i++;
			Keyframe k0 = keys[i - 1], k1 = keys[i];
			float dt = k1.time - k0.time, s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
				+ (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
		// slab test: distance along the ray to where it enters the box
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo[i] || o > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			distance = Math.Max(0, tmin);
			return tmax >= Math.Max(0, tmin);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		Vector3 dir;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction.normalized; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Vector2 textureCoord;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		static readonly System.Collections.Generic.Dictionary<string, int> layers = new System.Collections.Generic.Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};
		// each project layer gets the next free user index (8..31) the first time it is named, for the whole run
		public static int NameToLayer(string name)
		{
			lock (layers)
			{
				int i;
				if (!layers.TryGetValue(name, out i))
					layers[name] = i = 8 + layers.Count - 5;
				return i;
			}
		}
	}
}
