// Stand-in for the Unity engine's player loop: the host (the example or a test) registers scene builders,
// loads scenes and runs frames; this sends the messages (Awake, OnEnable, Start, Update, OnDisable,
// OnApplicationPause) found by name on each behaviour and resumes coroutines. No window, no real clock.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		static List<string> names = new List<string>();
		static List<Action> builders = new List<Action>();
		static Dictionary<string, MethodInfo> found = new Dictionary<string, MethodInfo>();
		internal static List<GameObject> live = new List<GameObject>();
		internal static bool building;
		public static bool quit;
		public static event Action beforeUpdate;

		// The order of registration gives the level index.
		public static void RegisterScene(string name, Action build) {
			names.Add(name);
			builders.Add(build);
		}

		internal static string SceneName(int index) { return names[index]; }

		// Destroys every live object, builds the scene, then wakes what the build made.
		public static void LoadLevel(string name) {
			int i = names.IndexOf(name);
			if (i < 0) throw new ArgumentException("no scene " + name);
			foreach (GameObject g in live.ToArray()) {
				if (g.transform.parent == null) Object.Destroy(g);
			}
			Application.loadedLevel = i;
			Application.loadedLevelName = name;
			building = true;
			try {
				builders[i]();
			} finally {
				building = false;
			}
			foreach (Behaviour b in All()) {
				if (!b.awoken) Wake(b);
			}
		}

		public static void Frame(float seconds) {
			Input.Apply();
			Time.frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.t += Time.deltaTime;
			Time.real += seconds;
			if (beforeUpdate != null) beforeUpdate();
			List<Behaviour> bs = All();
			foreach (Behaviour b in bs) {
				if (Live(b) && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (Behaviour b in bs) {
				if (Live(b) && b.started) Send(b, "Update");
			}
			foreach (Behaviour b in All()) {
				MonoBehaviour m = b as MonoBehaviour;
				if (m == null || !m.gameObject.activeInHierarchy) continue;
				foreach (Coroutine c in m.routines.ToArray()) {
					if (m.routines.Contains(c) && c.Due()) c.Step();
				}
				m.routines.RemoveAll(c => c.done);
			}
			if (Application.pending != null) {
				string n = Application.pending;
				Application.pending = null;
				LoadLevel(n);
			}
			Input.EndFrame();
		}

		// Pixels, origin bottom left; applied at the start of the next frame.
		public static void SetMouse(float x, float y, bool down) {
			Input.nextPos = new Vector3(x, y, 0);
			Input.nextHeld = down;
		}

		public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }

		public static void SendApplicationPause(bool paused) {
			foreach (Behaviour b in All()) {
				if (Live(b)) Send(b, "OnApplicationPause", paused);
			}
		}

		public static List<GameObject> Objects() { return new List<GameObject>(live); }

		static bool Live(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static List<Behaviour> All() {
			List<Behaviour> l = new List<Behaviour>();
			foreach (GameObject g in live) {
				foreach (Component c in g.comps) {
					if (c is Behaviour) l.Add((Behaviour)c);
				}
			}
			return l;
		}

		internal static List<Behaviour> Tree(GameObject g) {
			List<Behaviour> l = new List<Behaviour>();
			foreach (Component c in g.comps) {
				if (c is Behaviour) l.Add((Behaviour)c);
			}
			foreach (Transform t in g.transform.children) l.AddRange(Tree(t.gameObject));
			return l;
		}

		internal static void Wake(Behaviour b) {
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) {
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled) Send(b, "OnEnable");
		}

		internal static void WakeTree(GameObject g) {
			foreach (Behaviour b in Tree(g)) Wake(b);
		}

		// OnDisable where it was enabled; its coroutines stop.
		internal static void Sleep(Behaviour b) {
			if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
			MonoBehaviour m = b as MonoBehaviour;
			if (m != null) m.routines.Clear();
		}

		internal static void Kill(GameObject g) {
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in g.comps.ToArray()) {
				if (c is Behaviour) Sleep((Behaviour)c);
				c.destroyed = true;
			}
			g.destroyed = true;
			live.Remove(g);
		}

		// The message by name on the class or its bases, private or public.
		internal static void Send(Behaviour b, string msg, params object[] args) {
			Type type = b.GetType();
			string key = type.FullName + ":" + msg;
			MethodInfo m;
			if (!found.TryGetValue(key, out m)) {
				Type[] ps = args.Length == 0 ? Type.EmptyTypes : new Type[] { typeof(bool) };
				for (Type t = type; m == null && t != typeof(Behaviour); t = t.BaseType) {
					m = t.GetMethod(msg, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, ps, null);
				}
				found[key] = m;
			}
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
