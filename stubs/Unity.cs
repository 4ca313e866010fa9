// Stand-in for the Unity engine (UnityEngine), not Unity's own code: objects, components, messages, frames and
// a plain physics, as Unity documents them, for the game's scripts to run on unchanged. Engine is the host's
// part: a run builds a level with it the way a scene would, then plays frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be given here and its children are not copied, unlike Unity,
			// which also clones from a component and copies the whole hierarchy.
			GameObject from = (GameObject)original;
			GameObject clone = new GameObject (from.name + "(Clone)") { tag = from.tag, activeSelf = from.activeSelf };
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component c in from.components) {
				Component copy = (Component)c.MemberwiseClone ();
				copy.awoken = copy.started = false;
				clone.components.Add (copy);
			}
			// references to the original object and its components point at the clone's, as in Unity
			foreach (Component copy in clone.components)
				for (Type t = copy.GetType (); t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (copy);
						if (v == from)
							f.SetValue (copy, clone);
						else if (v is Component && from.components.Contains (v))
							f.SetValue (copy, clone.components [from.components.IndexOf ((Component)v)]);
					}
			clone.Wake (clone.components);
			return clone;
		}

		// The object leaves the scene at the end of the frame.
		public static void Destroy (Object obj)
		{
			// Destroying a component fails on this cast, where Unity removes just that component.
			Engine.doomed.Add ((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		public readonly Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool inScene = true, destroyed;

		public GameObject (string name = "GameObject")
		{
			this.name = name;
			activeSelf = true;
			// The Transform is kept out of components, so GetComponent<Transform> () gives null
			// here, unlike Unity.
			transform = new Transform { gameObject = this };
			Engine.scene.Add (this);
		}

		public bool active { get { return activeSelf; } set { SetActive (value); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		/// <summary>
		/// A parent's activeSelf is not checked, unlike Unity, where a child of an inactive object
		/// is inactive too.
		/// </summary>
		internal bool live { get { return inScene && activeSelf; } }

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			Wake (new Component[] { c });
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			if (destroyed)
				throw new MissingReferenceException ("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			return components.OfType<T> ().FirstOrDefault ();
		}

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			if (value)
				Wake (components);
			else if (inScene)
				Engine.CallAll (this, "OnDisable");
		}

		// Awake once, then OnEnable, for components of an object that is active in the scene
		internal void Wake (IEnumerable<Component> woken)
		{
			if (!live)
				return;
			foreach (Component c in woken.ToArray ()) {
				if (!c.awoken) {
					c.awoken = true;
					Engine.Call (c, "Awake");
				}
				Engine.Call (c, "OnEnable");
			}
		}

		public void SendMessage (string methodName, object value = null)
		{
			bool received = false;
			if (live)
				foreach (Component c in components.ToArray ())
					received |= Engine.Call (c, methodName, value);
			if (!received)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			return Engine.scene.FirstOrDefault (go => go.live && go.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.scene.Where (go => go.live && go.tag == tag).ToArray ();
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException (string message) : base (message) { }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// No enabled flag here, unlike Unity's Behaviour, so a script cannot be switched off apart
	/// from its object.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	// A run builds the hierarchy by setting parent, then localPosition.
	public class Transform : Component
	{
		/// <summary>
		/// A plain field: assigning it keeps localPosition and so moves the object, whereas Unity's
		/// parent setter keeps the world position.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformDirection (Vector3 direction)
		{
			return rotation * direction;
		}

		// angle in radians, about an axis in local space
		public void RotateAroundLocal (Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis (angle * Mathf.Rad2Deg, axis);
		}
	}

	// An axis-aligned box of its size around its object's position.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Object scale never stretches the box here and there is no center offset, unlike Unity's
		/// BoxCollider.
		/// </summary>
		internal Vector3 min { get { return transform.position - size / 2; } }
		internal Vector3 max { get { return transform.position + size / 2; } }

		internal bool Contains (Vector3 p)
		{
			for (int i = 0; i < 3; i++)
				if (p [i] < min [i] || p [i] > max [i])
					return false;
			return true;
		}

		internal bool Overlaps (Collider other)
		{
			for (int i = 0; i < 3; i++)
				if (max [i] <= other.min [i] || other.max [i] <= min [i])
					return false;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only velocity: no gravity or mass, and solid colliders never block the body, unlike
		/// Unity's Rigidbody.
		/// </summary>
		public Vector3 velocity;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public struct Ray
	{
	}

	public static class Physics
	{
		// The nearest enabled collider on the ray within the distance, triggers included, passing over one that
		// the ray starts inside.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Engine.Colliders ()) {
				if (c.Contains (origin))
					continue;
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs (d [i]) < 1e-6f) {
						if (origin [i] < c.min [i] || origin [i] > c.max [i])
							near = far + 1;
						continue;
					}
					float t1 = (c.min [i] - origin [i]) / d [i], t2 = (c.max [i] - origin [i]) / d [i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far && near < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, distance = near };
			}
			return hitInfo.collider != null;
		}
	}

	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<GameObject> doomed = new List<GameObject> ();
		static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>> ();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode> ();
		static HashSet<KeyCode> released = new HashSet<KeyCode> ();

		// What Debug logged, and what OnGUI drew in the last frame (a texture by its name).
		public static List<string> log = new List<string> ();
		public static List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>> ();

		// An object kept out of the scene, as a prefab asset is.
		public static GameObject Prefab (string name)
		{
			GameObject go = new GameObject (name);
			go.inScene = false;
			scene.Remove (go);
			return go;
		}

		public static GameObject Create (string name, string tag = "Untagged", bool active = true)
		{
			GameObject go = new GameObject (name) { tag = tag };
			go.activeSelf = active;
			return go;
		}

		// GetKeyUp answers true for the key in the next frame.
		public static void ReleaseKey (KeyCode key)
		{
			released.Add (key);
		}

		// Unloads the scene and starts an empty one.
		public static void Reset ()
		{
			doomed.AddRange (scene);
			DestroyDoomed ();
			contacts.Clear ();
			released.Clear ();
			keysUp.Clear ();
			log.Clear ();
			AndroidJavaClass.missing.Clear ();
			PlayerPrefs.Clear ();
			Time.timeScale = 1;
			Time.time = 0;
			Application.loadedLevelName = string.Empty;
			Application.quit = false;
		}

		/// <summary>
		/// FixedUpdate is never called here, unlike Unity, and bodies move once per frame in Step.
		/// </summary>
		public static void Frame (float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			keysUp = released;
			released = new HashSet<KeyCode> ();
			foreach (Component c in Live ())
				if (!c.started) {
					c.started = true;
					Call (c, "Start");
				}
			foreach (Component c in Live ())
				if (c.started)
					Call (c, "Update");
			Step ();
			foreach (Component c in Live ())
				Call (c, "LateUpdate");
			drawn.Clear ();
			foreach (Component c in Live ())
				Call (c, "OnGUI");
			DestroyDoomed ();
		}

		static void DestroyDoomed ()
		{
			foreach (GameObject go in doomed.ToArray ())
				if (!go.destroyed) {
					if (go.live)
						CallAll (go, "OnDisable");
					CallAll (go, "OnDestroy");
					go.destroyed = true;
					go.inScene = false;
					scene.Remove (go);
				}
			doomed.Clear ();
		}

		public static void Frames (int count, float step)
		{
			for (int i = 0; i < count; i++)
				Frame (step);
		}

		static IEnumerable<Component> Live ()
		{
			foreach (GameObject go in scene.ToArray ())
				foreach (Component c in go.components.ToArray ())
					if (go.live && c.awoken)
						yield return c;
		}

		internal static IEnumerable<Collider> Colliders ()
		{
			return scene.Where (go => go.live).SelectMany (go => go.components.OfType<Collider> ()).Where (c => c.enabled);
		}

		// Rigidbodies move; overlaps that start or end send the trigger and collision messages to both sides.
		static void Step ()
		{
			foreach (GameObject go in scene.ToArray ())
				if (go.live && go.rigidbody != null)
					go.transform.position += go.rigidbody.velocity * Time.deltaTime;
			Collider[] all = Colliders ().ToArray ();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>> ();
			foreach (Collider a in all)
				foreach (Collider b in all)
					if (a.gameObject != b.gameObject && a.gameObject.rigidbody != null && a.Overlaps (b)) {
						bool first = b.gameObject.rigidbody == null || scene.IndexOf (a.gameObject) < scene.IndexOf (b.gameObject);
						now.Add (first ? Tuple.Create (a, b) : Tuple.Create (b, a));
					}
			foreach (Tuple<Collider, Collider> p in now.Where (p => !contacts.Contains (p)).ToArray ())
				Touch (p, "OnTriggerEnter");
			// OnTriggerStay, OnCollisionStay and OnCollisionExit are never sent here, though Unity
			// sends them.
			foreach (Tuple<Collider, Collider> p in contacts.Where (p => !now.Contains (p) && all.Contains (p.Item1) && all.Contains (p.Item2)).ToArray ())
				if (p.Item1.isTrigger || p.Item2.isTrigger)
					Touch (p, "OnTriggerExit");
			contacts = now;
		}

		static void Touch (Tuple<Collider, Collider> p, string trigger)
		{
			bool isTrigger = p.Item1.isTrigger || p.Item2.isTrigger;
			CallAll (p.Item1.gameObject, isTrigger ? trigger : "OnCollisionEnter", isTrigger ? (object)p.Item2 : new Collision { collider = p.Item2 });
			CallAll (p.Item2.gameObject, isTrigger ? trigger : "OnCollisionEnter", isTrigger ? (object)p.Item1 : new Collision { collider = p.Item1 });
		}

		internal static void CallAll (GameObject go, string method, object value = null)
		{
			foreach (Component c in go.components.ToArray ())
				if (c.awoken)
					Call (c, method, value);
		}

		// Calls the script's method of that name, public or not; an exception is logged and the frame goes on.
		internal static bool Call (Component c, string method, object value = null)
		{
			MethodInfo m = c.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length <= 1 && x.DeclaringType != typeof(object));
			if (m == null)
				return false;
			try {
				m.Invoke (c, m.GetParameters ().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
			return true;
		}
	}
}
