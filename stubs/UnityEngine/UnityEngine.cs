// A stand-in for the Unity engine (4.6-era API): only what the scripts in src/ call. No rendering, no
// physics beyond trigger overlap, no playback: Animator, Animation and AudioSource keep what was last
// played. Engine is the host's side: levels, prefabs, key presses and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed;
		public virtual string name { get; set; }

		// False for null and for what was destroyed.
		public static implicit operator bool (Object o) => o != null && !o.destroyed;

		// Done at the end of the frame.
		public static void Destroy (Object o) => Engine.pending.Add(o);

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var copy = Engine.Copy((GameObject)original, null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			Engine.Awaken(copy);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		// A new object is in the scene; Engine.Prefab takes it out.
		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Engine.roots.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Animation animation => GetComponent<Animation>();
		public static GameObject Find (string name) => Engine.All().FirstOrDefault(g => g.name == name);
		public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.Awaken(this);
		}

		public T AddComponent<T> () where T : Component {
			var c = (T)Add(typeof(T));
			Engine.Awaken(this);
			return c;
		}

		internal Component Add (Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
	}

	// Positions are kept relative to the parent, so children move with it; nothing rotates.
	public class Transform : Component, IEnumerable {
		internal Vector3 local;
		internal List<Transform> children = new List<Transform>();
		Transform p;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get => p == null ? local : p.position + local;
			set => local = p == null ? value : value - p.position;
		}

		// The object keeps where it stands under the new parent.
		public Transform parent {
			get => p;
			set {
				var at = position;
				if (p == null) Engine.roots.Remove(gameObject); else p.children.Remove(this);
				p = value;
				if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this);
				position = at;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild (int index) => children[index];
		public Transform Find (string name) => children.FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator () => children.ToList().GetEnumerator();
		public void Translate (Vector3 translation) => position += translation;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Calls the named message, private or public, where the script has it.
		internal void Call (string method, params object[] args) => GetType().GetMethod(method, Any)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

		// Runs the named IEnumerator method up to its first yield; Engine.Frame resumes it.
		public void StartCoroutine (string methodName, object value = null) {
			var m = GetType().GetMethod(methodName, Any);
			Engine.Step(new Engine.Coroutine { owner = this, routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) });
		}
	}

	// A box of this size around its object's position.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.All().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault();
	}

	public class Animator : Behaviour {
		public float speed = 1;
		public string played;
		public void SetTrigger (string name) => played = name;
		public void Play (string stateName) => played = stateName;
	}

	public class Animation : Behaviour {
		public string playing;
		public void Play (string animation) => playing = animation;
		public void Stop () => playing = null;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public class Renderer : Component {
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] bool instanced;

		// The first read gives this renderer its own copies, named as Unity names them.
		public Material[] materials {
			get {
				if (!instanced)
					sharedMaterials = sharedMaterials.Select(m => new Material { name = m.name + " (Instance)", mainTexture = m.mainTexture }).ToArray();
				instanced = true;
				return sharedMaterials;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
	}

	public class Material : Object {
		public Texture mainTexture;

		public void SetTexture (string propertyName, Texture texture) {
			if (propertyName == "_MainTex") mainTexture = texture;
		}
	}

	public class Texture : Object { }
	public class Mesh : Object { }
	public class HideInInspector : Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		public static int Range (int min, int max) => random.Next(min, max);
		public static float Range (float min, float max) => min + value * (max - min);
	}

	// Down during the one frame after Engine.Press.
	public static class Input {
		public static bool GetKeyDown (string name) => Engine.pressed.Contains(name);
		public static bool GetButtonDown (string buttonName) => Engine.pressed.Contains(buttonName);
	}

	public static class Application {
		public static string loadedLevelName;

		// The scene's objects go and the level is built again; its scripts wake once it stands.
		public static void LoadLevel (string name) {
			foreach (var g in Engine.roots.ToList()) Engine.Remove(g);
			Engine.coroutines.Clear();
			Engine.pairs.Clear();
			loadedLevelName = name;
			Engine.loading = true;
			Engine.levels[name]();
			Engine.loading = false;
			foreach (var g in Engine.roots.ToList()) Engine.Awaken(g);
		}
	}

	public static class Engine {
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> pending = new List<Object>();
		internal static HashSet<string> pressed = new HashSet<string>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
		internal static bool loading;

		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float at;
		}

		// Keeps the object out of the running scene until Instantiate copies it in.
		public static GameObject Prefab (GameObject g) {
			roots.Remove(g);
			return g;
		}

		public static void Press (string key) => pressed.Add(key);

		// The active objects of the scene, each before its children.
		public static List<GameObject> All (IEnumerable<GameObject> objects = null) {
			var all = new List<GameObject>();
			foreach (var g in (objects ?? roots).Where(g => g.activeSelf)) {
				all.Add(g);
				all.AddRange(All(g.transform.children.Select(c => c.gameObject)));
			}
			return all;
		}

		// Advance time; Start; triggers; Update; coroutines; LateUpdate; what was destroyed goes.
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var b in Scripts())
				if (!b.started && Live(b)) {
					b.started = true;
					b.Call("Start");
				}
			Triggers();
			Each("Update");
			foreach (var c in coroutines.ToList())
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.at <= Time.time) Step(c);
			Each("LateUpdate");
			foreach (var o in pending.ToList()) Remove(o);
			pending.Clear();
			pressed.Clear();
		}

		static List<MonoBehaviour> Scripts () => All().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		static bool Live (MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		static void Each (string method) {
			foreach (var b in Scripts())
				if (b.started && Live(b)) b.Call(method);
		}

		// Each pair of active colliders that starts or stops overlapping tells the scripts of both.
		static void Triggers () {
			var live = All().SelectMany(g => g.components.OfType<Collider>()).ToList();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var a in live)
				foreach (var b in live)
					if (a != b && Overlap(a, b) && now.Add((a, b)) && !pairs.Contains((a, b))) Send(a, "OnTriggerEnter", b);
			foreach (var (a, b) in pairs)
				if (!now.Contains((a, b)) && live.Contains(a) && live.Contains(b)) Send(a, "OnTriggerExit", b);
			pairs = now;
		}

		static bool Overlap (Collider a, Collider b) {
			Vector3 d = a.transform.position - b.transform.position, s = a.size + b.size;
			return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
		}

		static void Send (Collider to, string message, Collider other) {
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Call(message, other);
		}

		// Resumes after a WaitForSeconds in game time.
		internal static void Step (Coroutine c) {
			coroutines.Remove(c);
			if (!c.routine.MoveNext()) return;
			c.at = Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
			coroutines.Add(c);
		}

		// Awake, once, for the scripts of an active object in the scene and of its active children.
		internal static void Awaken (GameObject g) {
			if (loading || !All().Contains(g)) return;
			foreach (var b in All(new[] { g }).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
				if (!b.awoken) {
					b.awoken = true;
					b.Call("Awake");
				}
		}

		// Copies the object, its children and its components' fields; an array is copied, not what it holds.
		internal static GameObject Copy (GameObject original, Transform parent) {
			var g = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			if (parent != null) g.transform.parent = parent;
			g.transform.local = original.transform.local;
			g.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach (var c in original.components.Where(c => !(c is Transform))) {
				var copy = g.Add(c.GetType());
				for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(MonoBehaviour.Any | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute))) {
							var value = f.GetValue(c);
							f.SetValue(copy, value is Array a ? a.Clone() : value);
						}
			}
			foreach (var t in original.transform.children) Copy(t.gameObject, g.transform);
			return g;
		}

		internal static void Remove (Object o) {
			var g = o as GameObject;
			if (g == null) ((Component)o).gameObject.components.Remove((Component)o);
			else if (g.transform.parent == null) roots.Remove(g);
			else g.transform.parent.children.Remove(g.transform);
			Kill(o);
		}

		static void Kill (Object o) {
			o.destroyed = true;
			var g = o as GameObject;
			if (g == null) return;
			g.components.ForEach(Kill);
			g.transform.children.ForEach(t => Kill(t.gameObject));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}
}
