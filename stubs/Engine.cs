// Stand-in for the engine's loop (host-side members): it keeps the scene, sends the scripts their
// messages by name, runs coroutines, time and fixed steps, the plain physics step, the mouse messages
// and level loads. No renderer, no sound, no physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.02f, fixedTime = 0.02f;
		// The scene builder that the host registers for LoadLevel.
		public static Action<int> sceneBuilder;
		public static bool quitting;
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static int frame, pendingLevel = -1;
		internal static double gameTime, fixedClock, levelTime, now;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public double until;
			public bool fixedStep;
		}
		static List<Routine> routines = new List<Routine> ();
		static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static HashSet<string> touching = new HashSet<string> ();
		static GameObject mouseTarget;
		static bool building;

		// Empties the scene and sets time, input, screen and prefs back, so each test starts fresh.
		public static void Reset () {
			foreach (GameObject go in scene.ToArray ())
				go.DestroyTree ();
			scene.Clear ();
			routines.Clear ();
			doomed.Clear ();
			touching.Clear ();
			mouseTarget = null;
			frame = 0;
			pendingLevel = -1;
			gameTime = fixedClock = levelTime = now = 0;
			quitting = false;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Physics.gravity = new Vector3 (0, -9.81f, 0);
			Input.Clear ();
			Input.mouseHeld = false;
			Input.mousePosition = Vector3.zero;
			GUI.Reset ();
			Screen.Reset ();
			QualitySettings.currentLevel = QualityLevel.Good;
			AudioListener.volume = 1;
			Application.loadedLevel = 0;
			PlayerPrefs.Load ();
		}

		// Takes the object and its children out of the scene: a prefab, which Instantiate copies.
		public static GameObject MakePrefab (GameObject go) {
			scene.Remove (go);
			foreach (Transform child in go.transform.children)
				MakePrefab (child.gameObject);
			return go;
		}

		// Destroys the objects not kept, builds scene n, wakes it and sends OnLevelWasLoaded.
		public static void Load (int n) {
			foreach (GameObject go in scene.ToArray ())
				if (!go.transform.root.gameObject.kept && !go.destroyed)
					go.DestroyTree ();
			touching.Clear ();
			mouseTarget = null;
			Application.loadedLevel = n;
			levelTime = gameTime;
			List<GameObject> before = new List<GameObject> (scene);
			building = true;
			sceneBuilder (n);
			building = false;
			foreach (GameObject go in scene.ToArray ())
				if (!before.Contains (go))
					foreach (Component c in go.components.ToArray ())
						Awake (c);
			Broadcast ("OnLevelWasLoaded", n);
		}

		internal static void Enter (GameObject go) {
			scene.Add (go);
			foreach (Component c in go.components.ToArray ())
				Awake (c);
		}

		internal static void Awake (Component c) {
			if (!building && c is MonoBehaviour)
				Send ((MonoBehaviour)c, "Awake");
		}

		internal static void DestroyLater (Object obj, float t) {
			doomed.Add (new KeyValuePair<Object, double> (obj, gameTime + t));
		}

		// One frame: Start, fixed steps with physics, mouse messages, Update, LateUpdate, OnGUI,
		// then delayed destroys and a pending level load.
		public static void Frame () {
			frame++;
			StartNew ();
			Time.deltaTime = fixedTime;
			while (fixedClock + fixedTime <= gameTime + 1e-6) {
				now = fixedClock += fixedTime;
				Broadcast ("FixedUpdate");
				PhysicsStep ();
				Resume (r => r.fixedStep);
			}
			now = gameTime;
			// Each frame advances game time by exactly frameTime times timeScale, so a run is
			// fully repeatable; Unity's deltaTime follows the real length of each rendered frame
			// instead.
			Time.deltaTime = frameTime * Time.timeScale;
			MouseMessages ();
			Broadcast ("Update");
			Resume (r => !r.fixedStep && r.frame < frame && gameTime >= r.until - 1e-6);
			Broadcast ("LateUpdate");
			GUI.BeginFrame ();
			foreach (MonoBehaviour b in Behaviours ()) {
				GUI.BeginOnGUI ();
				Send (b, "OnGUI");
			}
			foreach (KeyValuePair<Object, double> d in doomed.ToArray ())
				if (gameTime >= d.Value - 1e-6) {
					doomed.Remove (d);
					Object.Destroy (d.Key);
				}
			Input.Clear ();
			// The frame's time: game time runs at timeScale.
			gameTime += frameTime * Time.timeScale;
			if (pendingLevel >= 0) {
				int n = pendingLevel;
				pendingLevel = -1;
				Load (n);
			}
			if (quitting) {
				Broadcast ("OnApplicationQuit");
				PlayerPrefs.Save ();
			}
		}

		// Host-side input: each runs the frames that the command takes.
		public static void Wait (float seconds) {
			for (int i = 0; i < Mathf.Round (seconds / frameTime) && !quitting; i++)
				Frame ();
		}
		public static void Click (float x, float y) {
			Input.mousePosition = new Vector3 (x, Screen.height - y, 0);
			Input.mouseDown = Input.mouseHeld = true;
			Frame ();
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Frame ();
		}
		public static void Drag (float x1, float y1, float x2, float y2) {
			Input.mousePosition = new Vector3 (x1, Screen.height - y1, 0);
			Input.mouseDown = Input.mouseHeld = true;
			Frame ();
			for (int i = 1; i <= 5; i++) {
				Input.mousePosition = new Vector3 (x1 + (x2 - x1) * i / 5, Screen.height - (y1 + (y2 - y1) * i / 5), 0);
				Frame ();
			}
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Frame ();
		}
		// A key is pressed as a person does: down in its first frame, held for 0.1 s.
		public static void Key (string name) {
			Input.keysDown.Add (name);
			Input.keysHeld.Add (name);
			Wait (0.1f);
			Input.keysHeld.Remove (name);
		}
		public static void Type (string text) {
			Input.inputString = text;
			Frame ();
		}

		static IEnumerable<MonoBehaviour> Behaviours () {
			foreach (GameObject go in scene.ToArray ())
				if (go.active && !go.destroyed)
					foreach (Component c in go.components.ToArray ())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed)
							yield return (MonoBehaviour)c;
		}

		static void StartNew () {
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour b in Behaviours ())
					if (!b.started) {
						b.started = any = true;
						Send (b, "Start");
					}
			}
		}

		static void Broadcast (string message, params object[] args) {
			foreach (MonoBehaviour b in Behaviours ())
				Send (b, message, args);
		}

		static void SendTo (GameObject go, string message, params object[] args) {
			foreach (Component c in go.components.ToArray ())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed)
					Send ((MonoBehaviour)c, message, args);
		}

		// Calls the message by name, with its argument where the method takes one; a message that
		// returns an IEnumerator runs as a coroutine; an exception is printed and the frame goes on.
		internal static void Send (MonoBehaviour b, string message, params object[] args) {
			string key = b.GetType ().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				m = null;
				foreach (MethodInfo candidate in b.GetType ().GetMethods (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
					if (candidate.Name == message && candidate.GetParameters ().Length <= args.Length)
						if (m == null || candidate.GetParameters ().Length > m.GetParameters ().Length)
							m = candidate;
				methods[key] = m;
			}
			if (m == null)
				return;
			try {
				object result = m.Invoke (b, m.GetParameters ().Length == 0 ? null : args);
				if (result is IEnumerator)
					StartCoroutine (b, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Console.WriteLine ("Exception in " + b.GetType ().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator it) {
			Routine r = new Routine ();
			r.owner = owner;
			r.it = it;
			routines.Add (r);
			Step (r);
		}

		static void Resume (Predicate<Routine> due) {
			foreach (Routine r in routines.ToArray ())
				if (due (r))
					Step (r);
		}

		static void Step (Routine r) {
			bool more;
			try {
				// A routine ends here only when its owner is gone or the iterator finishes; Unity
				// also stops a behaviour's coroutines when its game object is deactivated.
				more = r.owner && r.it.MoveNext ();
			} catch (Exception e) {
				Console.WriteLine ("Exception in coroutine of " + r.owner.GetType ().Name + ": " + e);
				more = false;
			}
			if (!more) {
				routines.Remove (r);
				return;
			}
			r.frame = frame;
			r.fixedStep = r.it.Current is WaitForFixedUpdate;
			r.until = r.it.Current is WaitForSeconds ? now + ((WaitForSeconds)r.it.Current).seconds : 0;
		}

		static void PhysicsStep () {
			foreach (GameObject go in scene.ToArray ()) {
				Rigidbody rb = go.rigidbody;
				if (go.active && rb && !rb.isKinematic) {
					rb.velocity += Physics.gravity * fixedTime;
					go.transform.position += rb.velocity * fixedTime;
				}
			}
			HashSet<string> current = new HashSet<string> ();
			foreach (GameObject a in scene.ToArray ()) {
				Collider ca = a.GetComponent<Collider> ();
				if (!a.active || !a.rigidbody || !ca)
					continue;
				foreach (GameObject b in scene.ToArray ()) {
					Collider cb = b.GetComponent<Collider> ();
					Vector3 point, normal;
					if (b == a || !b.active || !cb || a.destroyed || !Physics.Overlap (ca, cb, out point, out normal))
						continue;
					string pair = ca.GetHashCode () + "/" + cb.GetHashCode ();
					current.Add (pair);
					bool entered = !touching.Contains (pair);
					// Triggers get only OnTriggerEnter, and neither kind gets an exit message;
					// Unity also sends OnTriggerStay, OnTriggerExit and OnCollisionExit.
					if (ca.isTrigger || cb.isTrigger) {
						if (entered) {
							SendTo (a, "OnTriggerEnter", cb);
							SendTo (b, "OnTriggerEnter", ca);
						}
					} else {
						string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
						SendTo (a, message, new Collision (cb, point, normal));
						SendTo (b, message, new Collision (ca, point, -normal));
					}
				}
			}
			touching = current;
		}

		// The mouse goes to the GUITexture under it with the highest z.
		static void MouseMessages () {
			// Only GUITextures are hit-tested for the mouse here; Unity also sends these messages
			// to GUIText and to colliders under the pointer, and sends OnMouseEnter, OnMouseOver
			// and OnMouseExit as well.
			if (Input.mouseDown) {
				mouseTarget = null;
				float best = float.NegativeInfinity;
				foreach (GameObject go in scene.ToArray ()) {
					GUITexture t = go.guiTexture;
					if (go.active && t && t.enabled && t.ScreenRect ().Contains (new Vector2 (Input.mousePosition.x, Input.mousePosition.y)) && go.transform.position.z > best) {
						best = go.transform.position.z;
						mouseTarget = go;
					}
				}
				if (mouseTarget)
					SendTo (mouseTarget, "OnMouseDown");
			} else if (Input.mouseHeld && mouseTarget)
				SendTo (mouseTarget, "OnMouseDrag");
			if (Input.mouseUp && mouseTarget) {
				SendTo (mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
		}
	}
}
