// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and coroutines. It keeps the hierarchy and calls the messages (through Host); it does not
// render or serialize. A clone from Instantiate always starts active, so an inactive object can serve
// as a prefab; references inside a clone are remapped for plain fields only, not arrays or lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? (object)a == (object)b : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// A GameObject (or a component's GameObject) is cloned with its children and copies of their
		// components; fields pointing into the original are pointed at the copy.
		public static Object Instantiate(Object original) {
			Component oc = original as Component;
			GameObject g = oc != null ? oc.gameObject : original as GameObject;
			if (g == null) return (Object)original.MemberwiseClone();
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Copy(g, null, map);
			copy.name = g.name + "(Clone)";
			foreach (object o in map.Values) {
				if (!(o is Component) || o is Transform) continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(o), n;
						if (v is Object && map.TryGetValue(v, out n)) f.SetValue(o, n);
					}
				}
			}
			if (!Host.building) Host.WakeTree(copy);
			return oc != null ? (Object)map[oc] : copy;
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map) {
			GameObject n = new GameObject(g.name);
			Transform s = g.transform, t = n.transform;
			n.tag = g.tag;
			n.active = parent == null || g.active;
			map[g] = n;
			map[s] = t;
			t.SetParent(parent, false);
			t.lp = s.lp;
			t.lr = s.lr;
			t.ls = s.ls;
			foreach (Component c in g.comps) {
				if (c is Transform) continue;
				Component k = (Component)c.MemberwiseClone();
				k.go = n;
				k.Cloned();
				n.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform ch in s.children) Copy(ch.gameObject, t, map);
			return n;
		}

		// Takes effect at once: OnDisable, then the object and its children leave the scene.
		public static void Destroy(Object obj) {
			if (obj == null) return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null) {
				g.transform.SetParent(null, false);
				Host.Kill(g);
			} else if (c != null && !(c is Transform)) {
				if (c is Behaviour) Host.Sleep((Behaviour)c);
				c.go.comps.Remove(c);
			}
			obj.destroyed = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			Host.live.Add(this);
		}

		// Awake (and OnEnable) at once, or at the end of the scene build while one is being built.
		public T AddComponent<T>() where T : Component {
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			comps.Add(c);
			if (c is Behaviour && !Host.building) Host.Wake((Behaviour)(object)c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in comps) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					if (!t.go.active) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (value == active) return;
			if (!value) {
				foreach (Behaviour b in Host.Tree(this)) Host.Sleep(b);
			}
			active = value;
			if (value && !Host.building) Host.WakeTree(this);
		}

		// Only active objects are found, as in Unity.
		public static GameObject Find(string name) {
			foreach (GameObject g in Host.live) {
				if (g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		internal virtual void Cloned() { }
	}

	public class Transform : Component {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform up;

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Transform parent { get { return up; } set { SetParent(value); } }
		public Vector3 position { get { return up == null ? lp : up.ToWorld(lp); } set { lp = up == null ? value : up.ToLocal(value); } }
		public Quaternion rotation {
			get { return up == null ? lr : up.rotation * lr; }
			set { lr = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
		}
		public Vector3 lossyScale { get { return up == null ? ls : Vector3.Scale(up.lossyScale, ls); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Keeps the world position, rotation and scale unless told not to.
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			if (up != null) up.children.Remove(this);
			up = p;
			if (p != null) p.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			ls = new Vector3(sc.x / ps.x, sc.y / ps.y, sc.z / ps.z);
		}


		// A direct child by name.
		public Transform Find(string name) {
			foreach (Transform t in children) {
				if (t.name == name) return t;
			}
			return null;
		}

		Vector3 ToWorld(Vector3 p) {
			p = lp + lr * Vector3.Scale(ls, p);
			return up == null ? p : up.ToWorld(p);
		}
		Vector3 ToLocal(Vector3 p) {
			if (up != null) p = up.ToLocal(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(p.x / ls.x, p.y / ls.y, p.z / ls.z);
		}
	}

	public class Behaviour : Component {
		internal bool awoken, started;
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				bool live = awoken && go.activeInHierarchy;
				on = value;
				if (live) Host.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		internal override void Cloned() { awoken = started = false; }
	}

	public class MonoBehaviour : Behaviour {
		internal List<Coroutine> routines = new List<Coroutine>();

		// Runs the routine up to its first yield now; the host resumes it after the frame's Updates.
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(routine);
			routines.Add(c);
			c.Step();
			return c;
		}
		internal override void Cloned() { base.Cloned(); routines = new List<Coroutine>(); }
	}

	// `yield return null` waits for the next frame, `yield return new WaitForSeconds(s)` for s scaled seconds.
	public class Coroutine {
		IEnumerator e;
		int frame;
		double at;
		internal bool done;
		internal Coroutine(IEnumerator e) { this.e = e; }
		internal void Step() {
			if (!e.MoveNext()) { done = true; return; }
			WaitForSeconds w = e.Current as WaitForSeconds;
			frame = Time.frameCount;
			at = w == null ? 0 : Time.t + w.s;
		}
		internal bool Due() { return !done && Time.frameCount > frame && Time.t + 1e-5 >= at; }
	}

	public class WaitForSeconds {
		internal float s;
		public WaitForSeconds(float seconds) { s = seconds; }
	}
}
