// Stand-in for the Unity engine's built-in components and assets: Camera, meshes, renderers, materials,
// textures, colliders with ray casts, Animator, audio and the Android bridge. It does not render, play
// sound, animate bones or simulate rigid bodies; colliders are boxes, and the Android classes are never
// reached off Android.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	// A perspective camera with a 60° vertical field of view, looking along its transform's forward.
	public class Camera : Behaviour {
		const float tanHalf = 0.57735027f;
		public Ray ScreenPointToRay(Vector3 p) {
			float w = Screen.width, h = Screen.height;
			Vector3 d = new Vector3((p.x / w * 2 - 1) * tanHalf * w / h, (p.y / h * 2 - 1) * tanHalf, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
		// Pixels from the bottom left; z is the depth along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			float w = Screen.width, h = Screen.height;
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((v.x / (v.z * tanHalf * w / h) + 1) * w / 2, (v.y / (v.z * tanHalf) + 1) * h / 2, v.z);
		}
	}

	public class Mesh : Object {
		public Bounds bounds;
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}

	public class Texture : Object { }

	public class Material : Object {
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 v;
			offsets.TryGetValue(propertyName, out v);
			return v;
		}
	}

	public class Renderer : Component {
		Material m;
		public Material material { get { if (m == null) m = new Material(); return m; } set { m = value; } }
	}

	// The art is missing: every load gives a blank texture named after the path.
	public static class Resources {
		public static Object Load(string path) {
			Texture t = new Texture();
			t.name = path;
			return t;
		}
	}

	// A box: the object's mesh bounds (a unit cube without a mesh) times its lossy scale, placed and
	// turned with it.
	public class Collider : Component {
		// Distance along the ray to the box grown by radius; misses when the ray starts inside.
		internal bool Hit(Ray ray, float radius, out float dist) {
			MeshFilter mf = GetComponent<MeshFilter>();
			Bounds b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
			Vector3 s = transform.lossyScale, e = Vector3.Scale(b.extents, s);
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position) - Vector3.Scale(b.center, s), d = inv * ray.direction;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float ext = Math.Abs(i == 0 ? e.x : i == 1 ? e.y : e.z) + radius;
				if (Math.Abs(di) < 1e-8f) {
					if (Math.Abs(oi) > ext) { dist = 0; return false; }
					continue;
				}
				float t1 = (-ext - oi) / di, t2 = (ext - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			dist = near;
			return near > 0 && near <= far;
		}
	}

	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
		public float distance;
	}

	// Casts against the colliders of active objects; the nearest hit wins. A sphere cast is a ray
	// against boxes grown by the radius, and its point is the sphere's centre at the hit.
	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray, 0, float.PositiveInfinity, out hitInfo); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance) {
			return Cast(ray, radius, distance, out hitInfo);
		}
		static bool Cast(Ray ray, float radius, float max, out RaycastHit hit) {
			hit = new RaycastHit();
			float best = max, d;
			foreach (GameObject g in Host.live) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.comps) {
					Collider k = c as Collider;
					if (k == null || !k.Hit(ray, radius, out d) || d > best) continue;
					best = d;
					hit.transform = k.transform;
					hit.distance = d;
					hit.point = ray.GetPoint(d);
				}
			}
			return hit.transform != null;
		}
	}

	// Plays named states with no clips: every state lasts one second of scaled time.
	public class Animator : Behaviour {
		int state;
		float time;
		public static int StringToHash(string name) {
			int h = 0;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			int h = StringToHash(stateName);
			if (h != state || !float.IsNegativeInfinity(normalizedTime)) time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
			state = h;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			AnimatorStateInfo i = new AnimatorStateInfo();
			i.nameHash = state;
			i.normalizedTime = time;
			return i;
		}
		void Update() { time += Time.deltaTime; }
	}

	public struct AnimatorStateInfo {
		public int nameHash;
		public float normalizedTime;
	}

	public class AudioClip : Object { }

	// No sound device here: it plays nothing.
	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	// Only reached on Android, which this never is.
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("no Android here"); }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
