// Plain stand-in for the Unity engine, not Unity's code: the object model (Object, GameObject,
// Component, MonoBehaviour, Transform) with only the members that the game's scripts, the start
// and the stand-in itself call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		private static int _lastId;
		internal readonly int id = ++_lastId;
		internal bool destroyed;

		public string name;

		internal virtual bool IsAlive {
			get { return !destroyed; }
		}

		/// <summary>
		/// As in Unity, a destroyed object compares equal to null and is false as a bool.
		/// </summary>
		public static bool operator ==(Object a, Object b) {
			bool aIsNull = a is null || !a.IsAlive;
			bool bIsNull = b is null || !b.IsAlive;
			if (aIsNull || bIsNull) {
				return aIsNull && bIsNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public override bool Equals(object o) {
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode() {
			return id;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = Engine.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Awaken(copy);
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			Engine.Destroy((GameObject)obj);
		}

		/// <summary>
		/// The live scene's GameObjects, or its components of the given type.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects()) {
				if (type == typeof(GameObject)) {
					found.Add(go);
				} else {
					found.AddRange(go.components.FindAll(type.IsInstanceOfType));
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		/// <summary>
		/// In the scene: not destroyed and not (under) a prefab.
		/// </summary>
		internal bool InScene {
			get { return !destroyed && !transform.root.gameObject.isPrefab; }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		internal void Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
		}

		/// <summary>
		/// Awake runs at once when the object is in the scene.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			Attach(component);
			if (InScene) {
				Engine.Send(component, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			return components.Find(type.IsInstanceOfType);
		}

		public T GetComponentInChildren<T>() where T : Component {
			return (T)GetComponentInChildren(typeof(T));
		}

		/// <summary>
		/// Self first, then the children depth first.
		/// </summary>
		public Component GetComponentInChildren(Type type) {
			Component found = GetComponent(type);
			foreach (Transform child in transform.children) {
				if (found is not null) {
					break;
				}
				found = child.gameObject.GetComponentInChildren(type);
			}
			return found;
		}

		/// <summary>
		/// Calls the named method on every script of this object, private ones too.
		/// </summary>
		public void SendMessage(string methodName) {
			foreach (Component component in components.ToArray()) {
				Engine.Send(component, methodName);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.Find(go => go.name == name && go.InScene);
		}

		public static GameObject FindWithTag(string tag) {
			return Engine.objects.Find(go => go.tag == tag && go.InScene);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.SceneObjects().FindAll(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		internal override bool IsAlive {
			get { return !gameObject.destroyed; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider {
			get { return GetComponent<Collider>(); }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>
		/// Runs the coroutine at once up to its first yield.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// Position is kept relative to the parent, so children move with it; nothing rotates.
	/// </summary>
	public class Transform : Component {
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition;

		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return _parent is null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent is null ? value : value - _parent.position; }
		}

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 worldPosition = position;
				if (_parent is not null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value is not null) {
					value.children.Add(this);
				}
				position = worldPosition;
			}
		}

		internal Transform root {
			get { return _parent is null ? this : _parent.root; }
		}

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}
}
