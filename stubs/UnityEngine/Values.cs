// Stand-in for the Unity engine: the value types (vectors, rotations, rays) and the small helpers that
// this game's scripts call. Written for this project; not Unity's code.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 down { get { return new Vector3(0, -1, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	internal static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	/// <summary>
	/// Unity's Vector3 indexer throws for an index other than 0, 1 or 2 and also has a setter. This
	/// stub's indexer is get-only and returns z for any index that is not 0 or 1.
	/// </summary>
	internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
}

/// <summary>Unity's rotation order: z first, then x, then y.</summary>
public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half), m = axis.magnitude;
		return new Quaternion(axis.x / m * s, axis.y / m * s, axis.z / m * s, (float)Math.Cos(half));
	}
	internal static Quaternion Euler(Vector3 e) {
		return AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, Vector3.right) * AngleAxis(e.z, Vector3.forward);
	}
	internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

	internal Vector3 eulerAngles {
		get {
			float ex = (float)Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
			float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
			float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}
	static float Degrees(float rad) { float d = rad * Mathf.Rad2Deg % 360; return d < 0 ? d + 360 : d; }

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public static class Mathf {
	public const float Rad2Deg = (float)(180 / Math.PI);
	public const float Deg2Rad = (float)(Math.PI / 180);
	public static float Abs(float f) { return Math.Abs(f); }
	public static float Max(float a, float b) { return Math.Max(a, b); }
	public static float Min(float a, float b) { return Math.Min(a, b); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
}

public static class Random {
	/// <summary>
	/// Unity seeds its generator differently on each run, but this stub seeds it with 1, so every
	/// run and every test draws the same sequence of Range values.
	/// </summary>
	internal static System.Random source = new System.Random(1);
	public static int Range(int min, int max) { return min < max ? source.Next(min, max) : min; }
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct RaycastHit {
	public Transform transform;
	internal float distance;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public struct Touch { public TouchPhase phase; }
public enum KeyCode { None, Escape, Home, Menu }
public enum RuntimePlatform { Android }
}
