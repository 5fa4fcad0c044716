// Stand-in for the Unity engine's player loop (not Unity API): scenes, frames, lifecycle messages, Instantiate,
// Destroy and the 2D trigger step. Only Player, tests and other stand-ins call Host directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float FrameStep = 1f / 30f;
		public static string SceneName { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<Object> doomed = new List<Object>();
		static List<Action> later = new List<Action>();
		static Dictionary<long, Collider2D[]> touching = new Dictionary<long, Collider2D[]>();
		static string pendingScene;
		// Above zero while a scene is built or a clone is put together: no Awake/OnEnable yet.
		static int hold;

		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void Register(string scene, Action build) { builders[scene] = build; }

		/// <summary>
		/// With an unknown name the old scene's root objects are already destroyed before the
		/// check, so only kept objects remain, unlike Unity, where a failed load leaves the current
		/// scene as it was.
		/// </summary>
		public static void LoadScene(string scene) {
			pendingScene = null;
			foreach (GameObject g in objects.ToArray()) {
				if (!g.isDestroyed && g.transform.parentT == null && !g.asset && !g.keep) Kill(g);
			}
			Purge();
			Action build;
			if (!builders.TryGetValue(scene, out build)) {
				Console.WriteLine("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			SceneName = scene;
			hold++;
			try {
				build();
			} finally {
				hold--;
			}
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour m) SyncOne(m);
		}

		internal static void RequestLoad(string scene) { pendingScene = scene; }

		public static void Frame() {
			List<Action> actions = later;
			later = new List<Action>();
			foreach (MonoBehaviour m in Behaviours()) {
				if (!m.lifeStarted && Runs(m) && !Doomed(m)) {
					m.lifeStarted = true;
					Call(m, "Start");
				}
			}
			Triggers();
			foreach (MonoBehaviour m in Behaviours()) if (m.lifeStarted && Runs(m)) Call(m, "Update");
			foreach (Action a in actions) {
				try {
					a();
				} catch (Exception e) {
					Report(e);
				}
			}
			foreach (MonoBehaviour m in Behaviours()) if (m.lifeStarted && Runs(m)) Call(m, "LateUpdate");
			while (doomed.Count > 0) {
				Object[] batch = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in batch) {
					if (o is GameObject g) Kill(g);
					else KillComponent((Component)o);
				}
			}
			Purge();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		public static void Later(Action action) { later.Add(action); }

		public static GameObject Prefab(GameObject go) {
			go.asset = true;
			if (go.transform.parentT != null) Detach(go.transform);
			Sync(go);
			return go;
		}

		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) if (!g.isDestroyed && g.transform.parentT == null) Kill(g);
			Purge();
			doomed.Clear();
			later.Clear();
			touching.Clear();
			pendingScene = null;
			hold = 0;
			Time.timeScale = 1f;
		}

		// ---- objects and components ----

		internal static GameObject Root(GameObject go) {
			Transform t = go.transform;
			while (t.parentT != null) t = t.parentT;
			return t.gameObject;
		}

		static List<GameObject> Tree(GameObject go, List<GameObject> into) {
			into.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Tree(t.gameObject, into);
			return into;
		}

		static MonoBehaviour[] Behaviours() {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in components) if (c is MonoBehaviour m) list.Add(m);
			return list.ToArray();
		}

		static bool Runs(MonoBehaviour m) { return m.lifeEnabled && !m.isDestroyed && m.enabled && m.gameObject.live; }

		static bool Doomed(Component c) {
			if (c.doomedFlag) return true;
			for (Transform t = c.transform; t != null; t = t.parentT) if (t.gameObject.doomedFlag) return true;
			return false;
		}

		internal static Component Add(GameObject go, Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.ownerObject = go;
			for (Type t = type; t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(AllInstance)) {
					if (!f.IsPublic || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
			}
			go.components.Add(c);
			components.Add(c);
			if (c is MonoBehaviour m) SyncOne(m);
			return c;
		}

		internal static void SetParent(Transform t, Transform parent) {
			if (t.parentT != null) Detach(t);
			t.parentT = parent;
			if (parent != null) parent.children.Add(t);
			Sync(t.gameObject);
		}

		static void Detach(Transform t) {
			t.parentT.children.RemoveAll(x => (object)x == t);
			t.parentT = null;
		}

		// Brings every behaviour of go's hierarchy in line with its state: Awake and OnEnable when it is live,
		// OnDisable when it stops being live or enabled.
		internal static void Sync(GameObject go) {
			foreach (GameObject g in Tree(go, new List<GameObject>())) {
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m) SyncOne(m);
			}
		}

		internal static void SyncOne(MonoBehaviour m) {
			if (m.isDestroyed) return;
			bool live = m.gameObject.live;
			if (live && !m.lifeAwake && hold == 0) {
				m.lifeAwake = true;
				Call(m, "Awake");
				live = m.gameObject.live && !m.isDestroyed;
			}
			bool want = live && m.lifeAwake && m.enabled;
			if (want && !m.lifeEnabled && hold == 0) {
				m.lifeEnabled = true;
				Call(m, "OnEnable");
			} else if (!want && m.lifeEnabled) {
				m.lifeEnabled = false;
				Call(m, "OnDisable");
			}
		}

		internal static void Destroy(Object o) {
			if (!o || o.doomedFlag) return;
			o.doomedFlag = true;
			doomed.Add(o);
		}

		static void Kill(GameObject go) {
			if (go.isDestroyed) return;
			List<GameObject> tree = Tree(go, new List<GameObject>());
			foreach (GameObject g in tree) g.doomedFlag = true;
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) {
					if (c is MonoBehaviour m && m.lifeEnabled) {
						m.lifeEnabled = false;
						Call(m, "OnDisable");
					}
				}
			}
			foreach (GameObject g in tree) {
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour m && m.lifeAwake) Call(m, "OnDestroy");
			}
			if (go.transform.parentT != null) Detach(go.transform);
			foreach (GameObject g in tree) {
				g.isDestroyed = true;
				foreach (Component c in g.components) c.isDestroyed = true;
			}
		}

		static void KillComponent(Component c) {
			if (c.isDestroyed) return;
			if (c is MonoBehaviour m) {
				if (m.lifeEnabled) {
					m.lifeEnabled = false;
					Call(m, "OnDisable");
				}
				if (m.lifeAwake) Call(m, "OnDestroy");
			}
			c.gameObject.components.RemoveAll(x => (object)x == c);
			c.isDestroyed = true;
		}

		static void Purge() {
			objects.RemoveAll(g => g.isDestroyed);
			components.RemoveAll(c => c.isDestroyed);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position) {
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject copy;
			hold++;
			try {
				copy = CopyTree(source, null, map, pairs);
				foreach (Component from in pairs) {
					Component to = (Component)map[from];
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
						// Every instance field is copied into the clone, private and unserialized
						// ones too, with Object references remapped into the copy and arrays and
						// lists copied; Unity instead copies only serialized fields and leaves the
						// rest at their initial values.
						foreach (FieldInfo f in t.GetFields(AllInstance)) f.SetValue(to, MapValue(f.GetValue(from), map));
					}
				}
			} finally {
				hold--;
			}
			copy.name = source.name + "(Clone)";
			if (position != null) copy.transform.localPosition = position.Value;
			if (hold == 0) Sync(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, Object> map, List<Component> pairs) {
			GameObject n = new GameObject(g.name);
			n.layer = g.layer;
			n.active = g.active;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localScale = g.transform.localScale;
			map[g] = n;
			map[g.transform] = n.transform;
			if (parent != null) {
				n.transform.parentT = parent;
				parent.children.Add(n.transform);
			}
			foreach (Component c in g.components) {
				if (c is Transform) continue;
				map[c] = Add(n, c.GetType());
				pairs.Add(c);
			}
			foreach (Transform t in g.transform.children) CopyTree(t.gameObject, n.transform, map, pairs);
			return n;
		}

		static object MapValue(object v, Dictionary<object, Object> map) {
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a) {
				Array b = (Array)a.Clone();
				if (b.Rank == 1 && !b.GetType().GetElementType().IsValueType) {
					for (int i = 0; i < b.Length; i++) b.SetValue(MapValue(b.GetValue(i), map), i);
				}
				return b;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) list.Add(MapValue(e, map));
				return list;
			}
			return v;
		}

		// ---- messages ----

		static MethodInfo Method(Type type, string name, int arity) {
			(Type, string, int) key = (type, name, arity);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(AllInstance)) {
					if (mi.Name == name && mi.GetParameters().Length == arity) {
						found = mi;
						break;
					}
				}
			}
			methods[key] = found;
			return found;
		}

		static void Call(MonoBehaviour m, string name) { Invoke(m, Method(m.GetType(), name, 0), null); }

		static void Invoke(Component c, MethodInfo mi, object[] args) {
			if (mi == null) return;
			try {
				mi.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (ArgumentException e) {
				Report(e);
			}
		}

		internal static void Report(Exception e) {
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			string stack = e.StackTrace;
			if (stack != null) Console.WriteLine(stack.Split('\n')[0].Trim());
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue) {
			foreach (Component c in go.components.ToArray()) {
				if (!(c is MonoBehaviour) || c.isDestroyed) continue;
				MethodInfo one = Method(c.GetType(), name, 1), none = Method(c.GetType(), name, 0);
				// A name that no component answers is ignored without a message, unlike Unity's
				// default SendMessage, which logs an error when there is no receiver.
				if (one != null && (hasValue || none == null)) Invoke(c, one, new object[] { value });
				else Invoke(c, none, null);
			}
		}

		// ---- 2D triggers ----

		static void Triggers() {
			List<Collider2D> cols = new List<Collider2D>();
			foreach (Component c in components) {
				// Any two enabled, live 2D colliders on different objects trigger each other, and
				// box size and radius ignore transform scale; Unity instead needs a Rigidbody2D
				// and an isTrigger collider, and it scales colliders by the transform.
				if (c is Collider2D col && !col.isDestroyed && col.enabled && col.gameObject.live) cols.Add(col);
			}
			// Sweep along x: only colliders whose x extents overlap are tested exactly.
			int n = cols.Count;
			Vector2[] centre = new Vector2[n];
			float[] reach = new float[n];
			int[] order = new int[n];
			for (int i = 0; i < n; i++) {
				centre[i] = (Vector2)cols[i].transform.position + cols[i].offset;
				reach[i] = cols[i] is BoxCollider2D box ? box.size.x / 2f : ((CircleCollider2D)cols[i]).radius;
				order[i] = i;
			}
			Array.Sort(order, (p, q) => (centre[p].x - reach[p]).CompareTo(centre[q].x - reach[q]));
			Dictionary<long, Collider2D[]> now = new Dictionary<long, Collider2D[]>();
			for (int oi = 0; oi < n; oi++) {
				int i = order[oi];
				for (int oj = oi + 1; oj < n && centre[order[oj]].x - reach[order[oj]] < centre[i].x + reach[i]; oj++) {
					int j = order[oj];
					if ((object)cols[i].gameObject == cols[j].gameObject) continue;
					if (Overlap(cols[i], centre[i], cols[j], centre[j])) now[Key(cols[i], cols[j])] = new Collider2D[] { cols[i], cols[j] };
				}
			}
			Dictionary<long, Collider2D[]> before = touching;
			touching = now;
			foreach (KeyValuePair<long, Collider2D[]> p in now) {
				string msg = before.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Tell(p.Value[0], p.Value[1], msg);
				Tell(p.Value[1], p.Value[0], msg);
			}
			foreach (KeyValuePair<long, Collider2D[]> p in before) {
				// A pair that ends because either collider was destroyed, disabled or deactivated
				// gets no OnTriggerExit2D here, unlike Unity with its default 2D settings, which
				// sends one.
				if (now.ContainsKey(p.Key) || !cols.Contains(p.Value[0]) || !cols.Contains(p.Value[1])) continue;
				Tell(p.Value[0], p.Value[1], "OnTriggerExit2D");
				Tell(p.Value[1], p.Value[0], "OnTriggerExit2D");
			}
		}

		static long Key(Collider2D a, Collider2D b) {
			return a.instanceId < b.instanceId ? ((long)a.instanceId << 32) | (uint)b.instanceId : ((long)b.instanceId << 32) | (uint)a.instanceId;
		}

		static void Tell(Collider2D self, Collider2D other, string msg) {
			foreach (Component c in self.gameObject.components.ToArray()) {
				// Only enabled behaviours receive trigger messages here, unlike Unity, which also
				// sends them to disabled MonoBehaviours.
				if (c is MonoBehaviour m && m.lifeAwake && !m.isDestroyed && m.enabled) Invoke(m, Method(m.GetType(), msg, 1), new object[] { other });
			}
		}

		static bool Overlap(Collider2D a, Vector2 ca, Collider2D b, Vector2 cb) {
			if (a is BoxCollider2D ba && b is BoxCollider2D bb) {
				return Math.Abs(ca.x - cb.x) < (ba.size.x + bb.size.x) / 2f && Math.Abs(ca.y - cb.y) < (ba.size.y + bb.size.y) / 2f;
			}
			if (a is CircleCollider2D ra && b is CircleCollider2D rb) {
				float r = ra.radius + rb.radius;
				return (ca - cb).sqrMagnitude < r * r;
			}
			if (a is CircleCollider2D) return BoxCircle((BoxCollider2D)b, cb, (CircleCollider2D)a, ca);
			return BoxCircle((BoxCollider2D)a, ca, (CircleCollider2D)b, cb);
		}

		static bool BoxCircle(BoxCollider2D box, Vector2 cbox, CircleCollider2D circle, Vector2 ccircle) {
			Vector2 half = box.size / 2f;
			Vector2 closest = new Vector2(Mathf.Clamp(ccircle.x, cbox.x - half.x, cbox.x + half.x), Mathf.Clamp(ccircle.y, cbox.y - half.y, cbox.y + half.y));
			return (closest - ccircle).sqrMagnitude < circle.radius * circle.radius;
		}
	}
}
