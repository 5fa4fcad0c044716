// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// The lifecycle work (wake, destroy, clone, messages) lives in Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal readonly int instanceId = ++nextId;
		string objName;
		internal bool isDestroyed, doomedFlag;

		public string name {
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		static bool IsNull(Object o) { return (object)o == null || o.isDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Host.Destroy(obj); }
		public static Object Instantiate(Object original) { return Host.Clone(original, null); }
		/// <summary>
		/// The rotation argument is dropped, and position becomes the root clone's local position,
		/// which equals its world position because the clone has no parent.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component c ? c.gameObject : (GameObject)target;
			// For a child object this marks its root as kept, unlike Unity, which keeps only root
			// objects and warns when it is given a child.
			Host.Root(go).keep = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			List<T> found = new List<T>();
			if (typeof(T) == typeof(GameObject)) {
				foreach (GameObject g in Host.objects) if (g.live && g is T t) found.Add(t);
			} else {
				foreach (Component c in Host.components) if (!c.isDestroyed && c.gameObject.live && c is T t) found.Add(t);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, keep, active = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			transform = (Transform)Host.Add(this, typeof(Transform));
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		// In the running scene: not destroyed, not an asset, active in hierarchy.
		internal bool live { get { return !isDestroyed && !Host.Root(this).asset && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Host.Sync(this);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Host.Add(this, componentType); }

		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true); }

		public static GameObject Find(string name) {
			foreach (GameObject g in Host.objects) if (g.name == name && g.live) return g;
			return null;
		}
	}

	public class Component : Object {
		internal GameObject ownerObject;
		internal bool lifeAwake, lifeEnabled, lifeStarted;

		public GameObject gameObject { get { return ownerObject; } }
		public Transform transform { get { return ownerObject.transform; } }
		public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public T[] GetComponents<T>() { return ownerObject.GetComponents<T>(); }
		public void SendMessage(string methodName) { ownerObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { ownerObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour m) Host.SyncOne(m);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Transform parent {
			get { return parentT; }
			set { Host.SetParent(this, value); }
		}
		public Vector3 position {
			// Position is the sum of the local positions up the parent chain, and it ignores
			// parent scale and rotation, unlike Unity. For example, a child at local (1,0,0) under
			// a parent at (2,0,0) with scale 2 gives (3,0,0) here, where Unity gives (4,0,0).
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) {
			foreach (Transform t in children) if (t.name == name) return t;
			return null;
		}
	}
}
