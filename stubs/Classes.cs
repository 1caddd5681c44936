// Stand-in for the engine's static services (Time, Input, Screen, Application, PlayerPrefs and the
// settings classes) and its plain components (camera, audio, animation, rendering data, GUI
// elements, rigidbody and colliders). They keep the state set on them; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time { get { return (float)Engine.now; } }
		public static float timeSinceLevelLoad { get { return (float)(Engine.now - Engine.levelTime); } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static string inputString = "";
		// Host-side: what the mouse and keys do in the current frame.
		public static bool mouseDown, mouseHeld, mouseUp;
		public static HashSet<string> keysDown = new HashSet<string> (), keysHeld = new HashSet<string> ();
		public static bool GetKeyDown (string name) { return keysDown.Contains (name); }
		public static bool GetKey (string name) { return keysHeld.Contains (name); }
		/// <summary>
		/// Only button 0 is ever reported, and only from the flags the host sets each frame; Unity
		/// also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }
		internal static void Clear () {
			mouseDown = mouseUp = false;
			keysDown.Clear ();
			inputString = "";
		}
	}

	public struct Resolution
	{
		public int width, height;
		public Resolution (int width, int height) { this.width = width; this.height = height; }
	}

	public static class Screen
	{
		public static int width, height;
		public static bool fullScreen, showCursor;
		// The modes of the stand-in display: fixed plain figures.
		public static Resolution[] resolutions = {
			new Resolution (640, 480), new Resolution (800, 600), new Resolution (1024, 768),
			new Resolution (1280, 800), new Resolution (1280, 1024), new Resolution (1680, 1050)
		};
		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
		internal static void Reset () {
			SetResolution (1024, 768, true);
			showCursor = true;
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int levelCount = 1;
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }
		public static void Quit () { Engine.quitting = true; }
		/// <summary>
		/// In this stub the address is only printed to the console, whereas Unity opens it in the
		/// system's browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	// A device of fixed plain figures.
	public static class SystemInfo
	{
		public static int graphicsMemorySize = 256;
		public static string graphicsDeviceVendor = "Stand-in Graphics";
	}

	public static class Debug
	{
		// Nothing is drawn.
		public static void DrawRay (Vector3 start, Vector3 dir) {}
	}

	// Values kept in one plain text file (a line a key: name, type, value), read at start and written
	// when the program ends or quits; the path comes from the PLAYER_PREFS environment variable.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static string Path { get { return Environment.GetEnvironmentVariable ("PLAYER_PREFS") ?? "prefs.txt"; } }

		public static int GetInt (string key, int defaultValue) { return values.ContainsKey (key) && values[key] is int ? (int)values[key] : defaultValue; }
		public static float GetFloat (string key, float defaultValue) { return values.ContainsKey (key) && values[key] is float ? (float)values[key] : defaultValue; }
		public static string GetString (string key, string defaultValue) { return values.ContainsKey (key) && values[key] is string ? (string)values[key] : defaultValue; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void SetFloat (string key, float value) { values[key] = value; }
		public static void SetString (string key, string value) { values[key] = value; }

		public static void Load () {
			values.Clear ();
			if (!File.Exists (Path))
				return;
			foreach (string line in File.ReadAllLines (Path)) {
				string[] part = line.Split ('\t');
				if (part.Length != 3)
					continue;
				string v = Uri.UnescapeDataString (part[2]);
				if (part[1] == "int")
					values[part[0]] = int.Parse (v, CultureInfo.InvariantCulture);
				else if (part[1] == "float")
					values[part[0]] = float.Parse (v, CultureInfo.InvariantCulture);
				else
					values[part[0]] = v;
			}
		}

		public static void Save () {
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				lines.Add (pair.Key + "\t" + type + "\t" + Uri.EscapeDataString (Convert.ToString (pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines (Path, lines);
		}
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class Font : Object {}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		// Screen pixels from the bottom left: the viewport position, the scale around it and the
		// pixel inset.
		internal Rect ScreenRect () {
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Rect (p.x * Screen.width - s.x * Screen.width * 0.5f + pixelInset.x, p.y * Screen.height - s.y * Screen.height * 0.5f + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
	}

	// A perspective camera.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main {
			get {
				foreach (Object o in Object.FindObjectsOfType (typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).gameObject.tag == "MainCamera")
						return (Camera)o;
				return null;
			}
		}
		float tan { get { return Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }
		public Ray ScreenPointToRay (Vector3 position) {
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			return new Ray (transform.position, transform.forward + transform.right * (nx * tan * aspect) + transform.up * (ny * tan));
		}
		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 l = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			return new Vector3 (0.5f + l.x / (l.z * tan * aspect) * 0.5f, 0.5f + l.y / (l.z * tan) * 0.5f, l.z);
		}
	}

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		public void SetColor (string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor (string propertyName) { return colors.ContainsKey (propertyName) ? colors[propertyName] : Color.white; }
		public void SetTextureOffset (string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset (string propertyName) { return offsets.ContainsKey (propertyName) ? offsets[propertyName] : Vector2.zero; }
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public bool castShadows = true;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationClip : Object
	{
		public float length;
	}

	// Keeps which clip plays.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		string playing;
		public void Play () { playing = clip ? clip.name : null; }
		public void Play (string animation) { playing = animation; }
		public void Stop () { playing = null; }
		/// <summary>
		/// This does nothing in the stub, whereas Unity's Rewind sets the animations back to their
		/// start.
		/// </summary>
		public void Rewind () {}
		public bool IsPlaying (string name) { return playing == name; }
	}

	public class AudioClip : Object {}

	// Keeps its state; makes no sound.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// The torque times deltaTime is added straight to angularVelocity, with no mass, inertia
		/// or angular drag. Unity instead turns torque into angular acceleration through the body's
		/// inertia tensor during its physics step.
		/// </summary>
		public void AddTorque (Vector3 torque) { angularVelocity += torque * Time.deltaTime; }
	}

	// An axis-aligned box from the transform.
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
		internal Collision (Collider other, Vector3 point, Vector3 normal) {
			collider = other;
			ContactPoint c;
			c.point = point;
			c.normal = normal;
			contacts = new ContactPoint[] { c };
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);

		// Against the active colliders on the mask's layers: boxes and spheres.
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask) {
			hit = default(RaycastHit);
			hit.distance = distance;
			bool found = false;
			foreach (Object o in Object.FindObjectsOfType (typeof(Collider))) {
				Collider c = (Collider)o;
				float t;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Hit (ray, c, out t) && t <= hit.distance) {
					found = true;
					hit.distance = t;
					hit.point = ray.origin + ray.direction * t;
				}
			}
			return found;
		}

		/// <summary>
		/// A ray that starts inside a box or a sphere hits it at distance 0 here: near stays 0, and
		/// t is clamped to 0. Unity's Raycast does not report colliders that the ray starts inside.
		/// </summary>
		static bool Hit (Ray ray, Collider c, out float t) {
			Vector3 center = c.transform.position;
			t = 0;
			if (c is SphereCollider) {
				float r = Radius ((SphereCollider)c);
				Vector3 m = ray.origin - center;
				float b = Vector3.Dot (m, ray.direction), q = m.sqrMagnitude - r * r, disc = b * b - q;
				if (disc < 0)
					return false;
				t = Mathf.Max (0, -b - Mathf.Sqrt (disc));
				return -b + Mathf.Sqrt (disc) >= 0;
			}
			Vector3 half = c.transform.lossyScale * 0.5f;
			float near = 0, far = float.PositiveInfinity;
			float[] o = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] h = { Mathf.Abs (half.x), Mathf.Abs (half.y), Mathf.Abs (half.z) };
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs (d[i]) < 1e-8f) {
					if (Mathf.Abs (o[i]) > h[i])
						return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				near = Mathf.Max (near, Mathf.Min (t1, t2));
				far = Mathf.Min (far, Mathf.Max (t1, t2));
			}
			t = near;
			return near <= far;
		}

		static float Radius (SphereCollider c) {
			Vector3 s = c.transform.lossyScale;
			return c.radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Max (Mathf.Abs (s.y), Mathf.Abs (s.z)));
		}

		// Overlap of a sphere with a box or a sphere (boxes with each other as boxes), with the
		// contact point on b and the normal from b toward a.
		internal static bool Overlap (Collider a, Collider b, out Vector3 point, out Vector3 normal) {
			Vector3 ca = a.transform.position, cb = b.transform.position;
			if (!(a is SphereCollider) && b is SphereCollider) {
				bool hit = Overlap (b, a, out point, out normal);
				normal = -normal;
				return hit;
			}
			if (b is SphereCollider) {
				float rb = Radius ((SphereCollider)b);
				normal = (ca - cb).normalized;
				point = (ca - cb).magnitude <= rb ? ca : cb + normal * rb;
			} else {
				Vector3 half = b.transform.lossyScale * 0.5f;
				half = new Vector3 (Mathf.Abs (half.x), Mathf.Abs (half.y), Mathf.Abs (half.z));
				point = new Vector3 (Mathf.Clamp (ca.x, cb.x - half.x, cb.x + half.x), Mathf.Clamp (ca.y, cb.y - half.y, cb.y + half.y), Mathf.Clamp (ca.z, cb.z - half.z, cb.z + half.z));
				normal = (ca - point).normalized;
				if (normal == Vector3.zero)
					normal = Vector3.up;
			}
			if (a is SphereCollider)
				return (ca - point).sqrMagnitude <= Radius ((SphereCollider)a) * Radius ((SphereCollider)a);
			Vector3 ha = a.transform.lossyScale * 0.5f;
			return Mathf.Abs (point.x - ca.x) <= Mathf.Abs (ha.x) && Mathf.Abs (point.y - ca.y) <= Mathf.Abs (ha.y) && Mathf.Abs (point.z - ca.z) <= Mathf.Abs (ha.z);
		}
	}
}
