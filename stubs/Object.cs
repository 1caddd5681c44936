// Stand-in for the engine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with instantiation, destruction and lookup over the objects of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		// A destroyed object compares equal to null and is false as a bool.
		static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b))
				return IsNull (a) && IsNull (b);
			return (object)a == (object)b;
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }

		/// <summary>
		/// Destruction takes effect during this call: the object reads as null and leaves the scene
		/// at once. Unity's Destroy delays the actual destruction until after the current Update
		/// loop.
		/// </summary>
		public static void Destroy (Object obj) {
			if (!obj)
				return;
			if (obj is GameObject)
				((GameObject)obj).DestroyTree ();
			else if (obj is Component)
				((Component)obj).gameObject.components.Remove ((Component)obj);
			obj.destroyed = true;
		}
		public static void Destroy (Object obj, float t) { Engine.DestroyLater (obj, t); }
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static Object FindObjectOfType (Type type) {
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object> ();
			foreach (GameObject go in Engine.scene.ToArray ()) {
				if (!go.active || go.destroyed)
					continue;
				if (type.IsInstanceOfType (go))
					found.Add (go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType (c))
						found.Add (c);
			}
			return found.ToArray ();
		}

		public static Object Instantiate (Object original) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields (pair.Key, pair.Value, map);
			foreach (Object o in map.Values)
				if (o is GameObject)
					Engine.Enter ((GameObject)o);
			return original is Component ? map[original] : copy;
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate (original);
			Transform t = copy is Component ? ((Component)copy).transform : ((GameObject)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Copy (GameObject source, Dictionary<Object, Object> map) {
			GameObject go = new GameObject (source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			go.active = source.active;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance (c.GetType ());
				n.go = go;
				go.components.Add (n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				Copy (child.gameObject, map).transform.SetParent (go.transform);
			return go;
		}

		// Copies the public fields, as the engine copies what its inspector shows; references to
		// objects inside the original are re-pointed at their copies.
		static void CopyFields (Object from, Object to, Dictionary<Object, Object> map) {
			// Every public instance field is copied, with no serialization rules applied. Unity's
			// Instantiate also copies private fields marked SerializeField and skips fields of
			// types it cannot serialize.
			foreach (FieldInfo f in from.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
				object v = f.GetValue (from);
				if (v is Object && map.ContainsKey ((Object)v))
					v = map[(Object)v];
				else if (v is Array && typeof(Object).IsAssignableFrom (v.GetType ().GetElementType ())) {
					Array a = (Array)((Array)v).Clone ();
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue (i) != null && map.ContainsKey ((Object)a.GetValue (i)))
							a.SetValue (map[(Object)a.GetValue (i)], i);
					v = a;
				}
				f.SetValue (to, v);
			}
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component> ();
		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject (string name) : this (name, true) {}
		internal GameObject (string name, bool enter) {
			this.name = name;
			Transform t = new Transform ();
			t.go = this;
			components.Add (t);
			if (enter)
				Engine.scene.Add (this);
		}

		/// <summary>
		/// Here a name containing a slash is compared as a whole name, while Unity's Find reads it
		/// as a path down the hierarchy.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.scene)
				if (go.name == name && go.active && !go.destroyed)
					return go;
			return null;
		}
		public static GameObject FindWithTag (string tag) {
			foreach (GameObject go in Engine.scene)
				if (go.tag == tag && go.active && !go.destroyed)
					return go;
			return null;
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type);
			c.go = this;
			components.Add (c);
			if (Engine.scene.Contains (this))
				Engine.Awake (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }
		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}
		public T GetComponent<T> () where T : Component { return (T)GetComponent (typeof(T)); }
		public Component GetComponentInChildren (Type type) {
			Component[] all = GetComponentsInChildren (type);
			return all.Length > 0 ? all[0] : null;
		}
		public Component[] GetComponentsInChildren (Type type) {
			List<Component> found = new List<Component> ();
			foreach (Component c in components)
				if (type.IsInstanceOfType (c))
					found.Add (c);
			foreach (Transform child in transform.children)
				found.AddRange (child.gameObject.GetComponentsInChildren (type));
			return found.ToArray ();
		}

		internal void DestroyTree () {
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.DestroyTree ();
			if (transform.parent)
				transform.parent.children.Remove (transform);
			foreach (Component c in components)
				c.destroyed = true;
			destroyed = true;
			Engine.scene.Remove (this);
		}

		public Animation animation { get { return GetComponent<Animation> (); } }
		public Light light { get { return GetComponent<Light> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture> (); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Component GetComponent (Type type) { return go.GetComponent (type); }
		public T GetComponent<T> () where T : Component { return go.GetComponent<T> (); }
		public Component GetComponentInChildren (Type type) { return go.GetComponentInChildren (type); }
		public Component[] GetComponentsInChildren (Type type) { return go.GetComponentsInChildren (type); }
		public AudioSource audio { get { return go.GetComponent<AudioSource> (); } }
		public GUIText guiText { get { return go.GetComponent<GUIText> (); } }
		public GUITexture guiTexture { get { return go.GetComponent<GUITexture> (); } }
		public Renderer renderer { get { return go.GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody> (); } }
		public Animation animation { get { return go.GetComponent<Animation> (); } }
		public Light light { get { return go.GetComponent<Light> (); } }
		public Collider collider { get { return go.GetComponent<Collider> (); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }
		public static void print (object message) { Console.WriteLine (message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate {}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		Transform up_;
		internal List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return up_; }
			set { SetParent (value); }
		}
		// Keeps the world position and rotation, as the engine does.
		internal void SetParent (Transform p) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (up_)
				up_.children.Remove (this);
			up_ = p;
			if (p)
				p.children.Add (this);
			position = pos;
			rotation = rot;
		}
		public Transform root { get { return up_ ? up_.root : this; } }
		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale { get { return up_ ? Vector3.Scale (up_.lossyScale, ls) : ls; } }
		public Vector3 position {
			get { return up_ ? up_.position + up_.rotation * Vector3.Scale (up_.lossyScale, lp) : lp; }
			set {
				if (!up_) {
					lp = value;
					return;
				}
				Vector3 s = up_.lossyScale;
				Vector3 l = Quaternion.Inverse (up_.rotation) * (value - up_.position);
				lp = new Vector3 (l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return up_ ? up_.rotation * lr : lr; }
			set { lr = up_ ? Quaternion.Inverse (up_.rotation) * value : value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
		public void Rotate (float x, float y, float z) { lr = lr * Quaternion.Euler (x, y, z); }
		public void LookAt (Transform target) { rotation = Quaternion.LookRotation (target.position - position, Vector3.up); }
	}
}
