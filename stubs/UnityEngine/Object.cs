// Stand-in for the Unity engine (Unity itself is not rebuilt here): game objects, components,
// the activation lifecycle, frames and coroutines, as far as the game's scripts and the example use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Copies every instance field of each MonoBehaviour, private ones included, and remaps
		/// references into the copied hierarchy; Unity copies only serialized fields.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is MonoBehaviour)) {
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = field.GetValue(pair.Key);
						Object inside;
						if (value is Object && map.TryGetValue((Object)value, out inside)) value = inside;
						field.SetValue(pair.Value, value);
					}
				}
			}
			copy.SetActive(source.activeSelf);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = parent != null && source.activeSelf;
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>
		/// Takes effect at once, accepts only a GameObject and calls no OnDestroy; Unity's Destroy
		/// also takes components, waits until the end of the frame and calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			gameObject.SetActive(false);
			gameObject.transform.SetParent(null);
			GameObject.all.Remove(gameObject);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }
		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name = "New Game Object") {
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Sync(this);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public void SetActive(bool value) {
			if (activeSelf != value) {
				activeSelf = value;
				Engine.Sync(this);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable {
		List<Transform> children = new List<Transform>();
		Transform parent_;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		/// <summary>
		/// Rotation is kept per object here, so a parent's rotation never turns its children as it
		/// does in Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		/// <summary>
		/// Adds only the parent's position and ignores its rotation and scale, which Unity applies.
		/// </summary>
		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}

		public Transform parent {
			get { return parent_; }
			set { SetParent(value); }
		}

		public void SetParent(Transform parent) {
			Vector3 world = position;
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = parent;
			if (parent != null) parent.children.Add(this);
			position = world;
			Engine.Sync(gameObject);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public void LookAt(Vector3 target) {
			Vector3 d = (target - position).normalized;
			rotation = Quaternion.Euler(-Mathf.Asin(d.y) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, enabledNow, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		float resumeAt;

		/// <summary>
		/// Here a yielded Coroutine, like any other value, resumes on the next frame; Unity waits
		/// for a yielded Coroutine to finish.
		/// </summary>
		internal bool Ready() {
			CustomYieldInstruction custom = routine.Current as CustomYieldInstruction;
			return routine.Current is WaitForSeconds ? Time.time >= resumeAt : custom == null || !custom.keepWaiting;
		}

		internal void Step() {
			try {
				if (routine.MoveNext()) {
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					if (wait != null) resumeAt = Time.time + wait.seconds;
					return;
				}
			} catch (Exception e) {
				Debug.LogException(e);
			}
			Engine.coroutines.Remove(this);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}

	/// <summary>The host's side of the engine: it runs the frames and hands in the player's input.</summary>
	public static class Engine {
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		public static IEnumerable<GameObject> Roots() {
			return GameObject.all.Where(o => o.transform.parent == null).ToArray();
		}

		/// <summary>Calls the lifecycle methods that the object's place in the hierarchy now calls for.</summary>
		internal static void Sync(GameObject gameObject) {
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().ToArray()) {
				if (gameObject.activeInHierarchy && !b.enabledNow) {
					b.enabledNow = true;
					if (!b.awoken) {
						b.awoken = true;
						Call(b, "Awake");
					}
					Call(b, "OnEnable");
				} else if (!gameObject.activeInHierarchy && b.enabledNow) {
					b.enabledNow = false;
					Call(b, "OnDisable");
					coroutines.RemoveAll(c => c.owner == b);
				}
			}
			foreach (Transform child in gameObject.transform) Sync(child.gameObject);
		}

		public static void Call(Component target, string method) {
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try {
					m.Invoke(target, null);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException);
				}
				return;
			}
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			MonoBehaviour[] behaviours = GameObject.all.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabledNow && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabledNow && b.started)) Call(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (coroutines.Contains(c) && c.Ready()) c.Step();
			}
			Input.key = KeyCode.None;
		}

		/// <summary>Holds the mouse down on the object, or lets it go.</summary>
		public static void Mouse(GameObject target, bool down) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>()) Call(b, down ? "OnMouseDown" : "OnMouseUp");
		}

		/// <summary>Unloads the scene, as a new start of the player does.</summary>
		public static void Reset() {
			GameObject.all.Clear();
			coroutines.Clear();
			Time.time = 0;
			Application.quitRequested = false;
		}
	}
}
