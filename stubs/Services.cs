// Stand-in for Unity's services and plain components: Application, Time, Input, Random, Screen, Debug, PlayerPrefs,
// Resources, Physics, Camera, and records with no simulation (Renderer, Animation, AudioSource, Rigidbody, Collider,
// Texture2D, AndroidJavaClass/AndroidJavaObject: there is no Java here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string dataPath = Environment.GetEnvironmentVariable("PROGRAM_DATA") ?? Path.GetTempPath();
		public static string persistentDataPath = dataPath;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Input {
		public static Vector3 acceleration;
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouse; }
		/// <summary>
		/// Only true on the frame a click was sent, the same as GetMouseButtonDown here. Unity's
		/// GetMouseButton stays true for as long as the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouse; }
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static int touchCount { get { return Engine.touches.Count; } }
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }
	}

	public static class Random {
		public static System.Random source = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)(source.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min); }
	}

	public static class Screen {
		/// <summary>
		/// A fixed 640 x 960, whereas Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Debug {
		/// <summary>
		/// Discards the message, whereas Unity writes it to the console and log.
		/// </summary>
		public static void Log(object message) { }
	}

	/// <summary>
	/// Values live only in memory and are cleared by Engine.Reset. Unity's PlayerPrefs persist
	/// between runs.
	/// </summary>
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		// A prefab the host registered, else a text file in the Resources folder beside the built code, else null.
		public static Object Load(string path) {
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public static class Physics {
		// The active collider whose box holds the ray's x and y; the nearest (lowest z) where several do.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			foreach (Collider c in Engine.world.Where(g => g.activeInHierarchy).Select(g => g.collider).Where(c => c != null && c.enabled)
					.OrderBy(c => c.transform.position.z)) {
				Vector3 p = c.transform.position;
				if (Math.Abs(ray.origin.x - p.x) <= c.size.x / 2 && Math.Abs(ray.origin.y - p.y) <= c.size.y / 2) {
					hit.collider = c;
					return true;
				}
			}
			return false;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.camera; }
		}
		// A pixel-perfect 2D camera: a screen pixel is a world unit.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
	}

	public class Collider : Component {
		public bool enabled = true;
		public Vector3 size = new Vector3(100, 100, 0);
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Animation : Behaviour {
		public string clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(string name) { clip = name; isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool playOnAwake = true, loop;
		public AudioClip clip;
		public readonly List<AudioClip> played = new List<AudioClip>();
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying never turns false when the clip ends, unlike Unity. No sound is made here;
		/// Play and PlayOneShot only add the clip to played.
		/// </summary>
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
	}

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public Vector3 force;
		public void AddForce(Vector3 f, ForceMode mode) { force = force + f; }
	}

	public class Texture2D : Object {
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		/// <summary>
		/// Does nothing, and EncodeToPNG returns an empty array. Unity reads real screen pixels and
		/// encodes real image data.
		/// </summary>
		public void ReadPixels(Rect source, int x, int y) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AndroidJavaObject : IDisposable {
		// What was asked of the Java side, "class.method(args)", in order.
		public static readonly List<string> calls = new List<string>();
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		/// <summary>
		/// Calls are only written to calls, and GetStatic gives the type's default. Unity passes
		/// these calls to Java.
		/// </summary>
		public void Call(string method, params object[] args) { Record(method, args); }
		public void CallStatic(string method, params object[] args) { Record(method, args); }
		public T GetStatic<T>(string field) { return default(T); }
		void Record(string method, object[] args) { calls.Add(className + "." + method + "(" + string.Join(",", args) + ")"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
