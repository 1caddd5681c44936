// Stand-in for the engine's value types and math helpers (Vector2, Vector3, Quaternion, Color,
// Rect, Ray, Mathf, Random): only the members that the scripts, the stubs and host/ call.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public float magnitude { get { return Mathf.Sqrt (x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public float magnitude { get { return Mathf.Sqrt (sqrMagnitude); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) {
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		// Equal when closer than the engine's tolerance.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		/// <summary>
		/// Equals uses the same tolerance as ==, unlike the engine's Equals, which compares the
		/// components exactly; test asserts on Vector3 values therefore pass for near-equal
		/// positions.
		/// </summary>
		public override bool Equals (object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode (); }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross (u, v);
			return v + q.w * t + Vector3.Cross (u, t);
		}
		public static Quaternion Inverse (Quaternion q) {
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return new Quaternion (-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			float h = angle * Mathf.Deg2Rad * 0.5f;
			Vector3 a = axis.normalized * Mathf.Sin (h);
			return new Quaternion (a.x, a.y, a.z, Mathf.Cos (h));
		}
		// Rotates about z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z) {
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}
		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }
		public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
			Vector3 f = forward.normalized;
			if (f == Vector3.zero)
				return identity;
			Vector3 r = Vector3.Cross (up, f).normalized;
			if (r == Vector3.zero)
				r = Vector3.Cross (Vector3.forward, f).normalized;
			Vector3 u = Vector3.Cross (f, r);
			// Quaternion of the rotation matrix whose columns are r, u, f.
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = Mathf.Sqrt (trace + 1) * 2;
				return new Quaternion ((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt (1 + r.x - u.y - f.z) * 2;
				return new Quaternion (0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = Mathf.Sqrt (1 + u.y - r.x - f.z) * 2;
				return new Quaternion ((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = Mathf.Sqrt (1 + f.z - r.x - u.y) * 2;
				return new Quaternion ((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
		}
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
				float ex = Mathf.Asin (Mathf.Clamp (-f.y, -1, 1));
				float ey, ez;
				if (Mathf.Abs (f.y) < 0.9999f) {
					ey = Mathf.Atan2 (f.x, f.z);
					ez = Mathf.Atan2 (r.y, u.y);
				} else {
					ey = Mathf.Atan2 (-r.z, r.x);
					ez = 0;
				}
				return new Vector3 (Mathf.Repeat (ex * Mathf.Rad2Deg, 360), Mathf.Repeat (ey * Mathf.Rad2Deg, 360), Mathf.Repeat (ez * Mathf.Rad2Deg, 360));
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color (float r, float g, float b) : this (r, g, b, 1) {}
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f, 1); } }
		public static Color operator * (Color c, float d) { return new Color (c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color Lerp (Color a, Color b, float t) {
			t = Mathf.Clamp01 (t);
			return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains (Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "[{0:0.#}, {1:0.#}, {2:0.#}, {3:0.#}]", x, y, width, height); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;
		public static float Abs (float f) { return System.Math.Abs (f); }
		// The engine's Sign gives 1 for zero.
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Clamp (float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01 (float v) { return Clamp (v, 0, 1); }
		public static float Min (float a, float b) { return a < b ? a : b; }
		public static float Max (float a, float b) { return a > b ? a : b; }
		public static float Floor (float f) { return (float)System.Math.Floor (f); }
		public static float Round (float f) { return (float)System.Math.Round (f); }
		public static float Pow (float f, float p) { return (float)System.Math.Pow (f, p); }
		public static float Sqrt (float f) { return (float)System.Math.Sqrt (f); }
		public static float Sin (float f) { return (float)System.Math.Sin (f); }
		public static float Cos (float f) { return (float)System.Math.Cos (f); }
		public static float Tan (float f) { return (float)System.Math.Tan (f); }
		public static float Asin (float f) { return (float)System.Math.Asin (f); }
		public static float Atan2 (float y, float x) { return (float)System.Math.Atan2 (y, x); }
		/// <summary>
		/// Unlike the engine's Repeat, the result is not clamped to the range 0 to length
		/// afterwards.
		/// </summary>
		public static float Repeat (float t, float length) { return t - Floor (t / length) * length; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		/// <summary>
		/// NextDouble never returns 1, while the engine's value can give both 0 and 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble (); } }
		// The upper bound is left out, as the engine's integer Range does.
		public static int Range (int min, int max) { return max > min ? rng.Next (min, max) : min; }
		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do
					v = new Vector3 (value * 2 - 1, value * 2 - 1, value * 2 - 1);
				while (v.sqrMagnitude > 1);
				return v;
			}
		}
	}
}
