// Stand-in for the Unity player's loop: the host-facing part (lay out a scene, register a prefab, run a frame,
// set the input, press a button, reset the world) and what Unity does for the scripts: messages by name,
// Awake/OnEnable/Start/Update, coroutines, Instantiate, Destroy, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal object waitFor;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public static class Engine {
		internal static readonly List<GameObject> world = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>(); // Destroy(o, t)
		static bool laying;
		static string levelToLoad;
		internal static int frameCount;
		internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		internal static bool mouseNext, mouse;
		internal static Vector3 mousePosition;
		internal static List<Touch> touchesNext = new List<Touch>(), touches = new List<Touch>();

		// Lays out a scene: scripts get Awake and OnEnable once the whole layout is in place.
		public static Action<string> sceneLoader;

		public static void Reset(string dataFolder) {
			foreach (GameObject go in world.ToArray()) Destroy(go);
			world.Clear(); prefabs.Clear(); routines.Clear(); doomed.Clear(); PlayerPrefs.values.Clear();
			sceneLoader = null; levelToLoad = null; frameCount = 0;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			keysNext.Clear(); keys.Clear(); mouseNext = mouse = false; touchesNext.Clear(); touches.Clear();
			Input.acceleration = Vector3.zero;
			AndroidJavaObject.calls.Clear(); Umeng.Analytics.calls.Clear(); EasySDK.shared.Clear(); AppStore.asked.Clear(); AppStore.paid = false;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.loadedLevelName = "";
			Application.persistentDataPath = Application.dataPath = dataFolder;
			Directory.CreateDirectory(Path.Combine(dataFolder, "StreamingAssets"));
		}

		public static void Lay(Action layout) {
			laying = true;
			try { layout(); } finally { laying = false; }
			foreach (GameObject go in world.ToArray()) Wake(go);
			Settle();
		}

		// A template outside the scene, found by Resources.Load: not found, not updated, not awoken.
		public static GameObject Prefab(string name, GameObject template) {
			foreach (Transform t in Subtree(template.transform)) { t.gameObject.template = true; world.Remove(t.gameObject); }
			prefabs[name] = template;
			return template;
		}

		public static void KeyDown(KeyCode key) { keysNext.Add(key); }
		public static void Click(Vector3 screenPosition) { mouseNext = true; mousePosition = screenPosition; }
		public static void Touch(Vector2 screenPosition) { touchesNext.Add(new Touch { position = screenPosition, phase = TouchPhase.Began }); }

		public static void Press(tk2dUIItem item) {
			if (item.enabled && item.gameObject.activeInHierarchy) item.Press();
			Settle();
		}
		public static void Press(GameObject nguiButton) {
			UIEventListener listener = nguiButton.GetComponent<UIEventListener>();
			if (listener != null && listener.onClick != null) listener.onClick(nguiButton);
			Settle();
		}

		// What the host sends every live script, such as OnApplicationPause or OnApplicationQuit.
		public static void Broadcast(string message, object value = null) {
			foreach (MonoBehaviour b in world.ToArray().Where(g => g.transform.parent == null).SelectMany(Live)) Send(b, message, value);
			Settle();
		}

		public static void Frame(float step) {
			frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			keys = keysNext; keysNext = new HashSet<KeyCode>();
			mouse = mouseNext; mouseNext = false;
			touches = touchesNext; touchesNext = new List<Touch>();
			List<MonoBehaviour> live = world.ToArray().Where(g => g.transform.parent == null).SelectMany(Live).ToList();
			// Only Start and Update are sent each frame. LateUpdate and FixedUpdate are never
			// called, unlike Unity, which runs both every frame.
			foreach (MonoBehaviour b in live)
				if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			foreach (MonoBehaviour b in live)
				if (b.started && Runs(b)) Send(b, "Update");
			foreach (KeyValuePair<Object, float> d in doomed.ToArray())
				if (Time.time >= d.Value) { doomed.Remove(d); Destroy(d.Key); }
			foreach (Coroutine c in routines.ToArray())
				if (!(c.waitFor is WaitForEndOfFrame) && Due(c)) Step(c);
			foreach (Coroutine c in routines.ToArray())
				if (c.waitFor is WaitForEndOfFrame) Step(c);
			Settle();
			keys.Clear(); mouse = false; touches.Clear();
		}

		public static void Run(float seconds, float step = 1f / 30) {
			for (float t = 0; t < seconds; t += step) Frame(step);
		}

		internal static void LoadLevel(string name) { levelToLoad = name; }

		static void Settle() {
			while (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in world.ToArray()) if (go.transform.parent == null && !go.kept) Destroy(go);
				Application.loadedLevelName = name;
				if (sceneLoader != null) Lay(() => sceneLoader(name));
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		internal static List<MonoBehaviour> Live(GameObject go) {
			return Subtree(go.transform).Where(t => t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>())
				.Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
		}

		static IEnumerable<Transform> Subtree(Transform t) {
			return new[] { t }.Concat(t.children.ToArray().SelectMany(Subtree));
		}

		internal static void Wake(GameObject go) {
			if (laying || go.template || go.destroyed || !go.activeInHierarchy) return;
			foreach (Transform t in Subtree(go.transform)) {
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) {
					if (b.awoken || b.destroyed || !t.gameObject.activeInHierarchy) continue;
					b.awoken = true;
					Send(b, "Awake");
					if (b.enabled && !b.destroyed) Send(b, "OnEnable");
				}
			}
		}

		// The method of that name, the overload that takes a parameter first where a value is given.
		static MethodInfo Method(Type type, string name, object value = null) {
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				if (m != null) return m;
			}
			return null;
		}

		internal static object Invoke(MonoBehaviour b, string name, object value) {
			MethodInfo m = Method(b.GetType(), name, value);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		// A message by name: the method on this behaviour; one that returns IEnumerator runs as a coroutine.
		internal static void Send(MonoBehaviour b, string name, object value = null) {
			IEnumerator routine = Invoke(b, name, value) as IEnumerator;
			if (routine != null) StartCoroutine(b, routine, null);
		}

		// SendMessage: every behaviour of the object that has the method.
		public static void SendMessage(GameObject target, string name, object value) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
				if (!b.destroyed && Method(b.GetType(), name) != null) Send(b, name, value);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == (object)owner && (name == null || c.name == name)) { c.done = true; routines.Remove(c); }
		}

		static bool Due(Coroutine c) {
			if (c.waitFor is WaitForSeconds) return Time.time >= c.until;
			if (c.waitFor is Coroutine) return ((Coroutine)c.waitFor).done;
			return frameCount > c.frame;
		}

		static void Step(Coroutine c) {
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) {
				c.done = true; routines.Remove(c); return;
			}
			c.waitFor = c.routine.Current;
			c.frame = frameCount;
			WaitForSeconds w = c.waitFor as WaitForSeconds;
			if (w != null) c.until = Time.time + w.seconds;
		}

		/// <summary>
		/// Destruction takes effect at once, with messages sent and components removed during the
		/// call. Unity instead defers the actual destroy of an object until after the current
		/// frame's updates.
		/// </summary>
		internal static void Destroy(Object o) {
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go == null) {
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && Runs(b)) Send(b, "OnDisable");
				if (b != null && b.awoken) Send(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (b != null) StopCoroutines(b, null);
				return;
			}
			foreach (MonoBehaviour b in Live(go)) Send(b, "OnDisable");
			foreach (Transform t in Subtree(go.transform).Reverse()) {
				foreach (Component c in t.gameObject.components) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken) Send(b, "OnDestroy");
					if (b != null) StopCoroutines(b, null);
					c.destroyed = true;
				}
				t.gameObject.destroyed = true;
				world.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// A copy of the whole hierarchy, references inside it pointing at the copies; awoken at once.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object c in map.Values.ToArray()) {
				if (!(c is MonoBehaviour)) continue;
				for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if (v is Delegate) f.SetValue(c, null);
						else if (v is Object && map.ContainsKey((Object)v)) f.SetValue(c, map[(Object)v]);
						else if (v is Object[]) {
							Object[] a = (Object[])((Object[])v).Clone();
							for (int i = 0; i < a.Length; i++) if ((object)a[i] != null && map.ContainsKey(a[i])) a[i] = map[a[i]];
							f.SetValue(c, a);
						}
					}
			}
			Wake(copy);
			return original is GameObject ? copy : map[original];
		}

		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.active = source.active;
			if (parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component d = (Component)clone.Invoke(c, null);
				d.owner = copy;
				MonoBehaviour b = d as MonoBehaviour;
				if (b != null) { b.awoken = false; b.started = false; }
				copy.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}
