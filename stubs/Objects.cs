// Stand-in for Unity's object model (UnityEngine.Object, Component, Behaviour, MonoBehaviour, GameObject,
// Transform): objects in one static world, components found by type or type name, 2D transforms (z rotation only).
// Not Unity: no serialization, no renderer; Engine.cs runs the messages and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity compares a destroyed object equal to null.
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void Destroy(Object o, float t) { Engine.doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			// Unity applies DontDestroyOnLoad only to a root object, or a component on one, and
			// only warns for a child; this stub instead marks the root of whatever object it is
			// given as kept.
			go.transform.root.gameObject.kept = true;
		}
		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, go.transform.position, go.transform.rotation);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate(original, position, rotation);
		}
		public static Object FindObjectOfType(Type type) {
			return Engine.world.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
	}

	public class Component : Object {
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Animation animation { get { return owner.animation; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && owner.activeInHierarchy) Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value) {
			IEnumerator routine = (IEnumerator)Engine.Invoke(this, methodName, value);
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, template;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.owner = this;
			components.Add(transform);
			Engine.world.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) {
			if (active == value) return;
			List<MonoBehaviour> was = Engine.Live(this);
			active = value;
			if (!value) foreach (MonoBehaviour b in was) { Engine.Send(b, "OnDisable"); Engine.StopCoroutines(b, null); }
			else {
				foreach (MonoBehaviour b in Engine.Live(this)) if (!was.Contains(b)) Engine.Send(b, "OnEnable");
				Engine.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component {
			if (!activeInHierarchy) return new T[0];
			IEnumerable<T> own = components.OfType<T>().Where(c => !c.destroyed);
			return own.Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// By name, or by path "A/B/C" from an object named A: active scene objects only.
		public static GameObject Find(string name) {
			// Unity reads a leading slash as limiting the search to root objects; this stub trims
			// it away, so "/A/B" matches an A anywhere.
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.world.ToArray()) {
				if (go.name != path[0] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++)
					t = t.children.FirstOrDefault(c => c.name == path[i] && c.gameObject.activeInHierarchy);
				if (t != null) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			// An undefined tag gives an empty array here, unlike Unity, which throws.
			return Engine.world.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	// 2D: position is world, z rotation only; a child follows its parent's position, angle and scale.
	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 local;
		float localAngle;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				float angle = WorldAngle;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				localAngle = angle - (value == null ? 0 : value.WorldAngle);
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal float WorldAngle { get { return localAngle + (parentTransform == null ? 0 : parentTransform.WorldAngle); } }
		Vector3 LossyScale {
			get {
				Vector3 p = parentTransform == null ? Vector3.one : parentTransform.LossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 position {
			get {
				if (parentTransform == null) return local;
				Vector3 s = parentTransform.LossyScale;
				Vector3 v = Turn(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), parentTransform.WorldAngle);
				return parentTransform.position + v;
			}
			set {
				if (parentTransform == null) { local = value; return; }
				Vector3 s = parentTransform.LossyScale;
				Vector3 v = Turn(value - parentTransform.position, -parentTransform.WorldAngle);
				local = new Vector3(s.x == 0 ? v.x : v.x / s.x, s.y == 0 ? v.y : v.y / s.y, s.z == 0 ? v.z : v.z / s.z);
			}
		}
		public Vector3 eulerAngles {
			get { return new Vector3(0, 0, ((WorldAngle % 360) + 360) % 360); }
			set { localAngle = value.z - (parentTransform == null ? 0 : parentTransform.WorldAngle); }
		}
		public Quaternion rotation {
			get { double r = WorldAngle * Math.PI / 360; return new Quaternion(0, 0, (float)Math.Sin(r), (float)Math.Cos(r)); }
			set { eulerAngles = new Vector3(0, 0, (float)(2 * Math.Atan2(value.z, value.w) * 180 / Math.PI)); }
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			// Unity rotates about any axis; this stub uses only the sign of axis.z and ignores its
			// x and y.
			if (axis.z < 0) angle = -angle;
			position = point + Turn(position - point, angle);
			localAngle += angle;
		}
		static Vector3 Turn(Vector3 v, float degrees) {
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
