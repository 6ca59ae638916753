// Stand-in for the Unity engine, written for this project: objects, components, the scripts' messages,
// invokes, coroutines, a plain 2D physics step and scenes, run a frame at a time by the host (play/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

#pragma warning disable 660, 661
	public class Object {
		internal bool gone;

		// A destroyed object equals null, as in the engine.
		public static bool operator ==(Object a, Object b) => a is null || a.gone ? b is null || b.gone : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject copy = Copy(original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake();
			return copy;
		}

		static GameObject Copy(GameObject original, GameObject parent) {
			GameObject copy = new GameObject(original.name, original.tag, parent) { active = original.active };
			copy.transform.localPosition = original.transform.localPosition;
			foreach (Component component in original.components.Skip(1)) {
				Component added = copy.AddComponent(component.GetType());
				// Copies every instance field, private and non-serialized ones included, unlike
				// Unity's Instantiate, which copies only serialized fields.
				for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(added, field.GetValue(component));
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) {
			if (t > 0) {
				Engine.Run(obj, Engine.After(t, () => Destroy(obj)));
			} else {
				// Only a GameObject can go here in this stub, because the cast rejects a
				// component; Unity's Destroy also takes components.
				Engine.doomed.Add((GameObject)obj);
			}
		}
	}

	public class GameObject : Object {
		public string name, tag;
		public bool active = true;
		/// <summary>A prefab and its children do not run; Instantiate makes running copies.</summary>
		public bool prefab;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, string tag = "Untagged", GameObject parent = null, bool ui = false) {
			this.name = name;
			this.tag = tag;
			transform = (Transform)AddComponent(ui ? typeof(RectTransform) : typeof(Transform));
			if (parent != null) {
				transform.parent = parent.transform;
				parent.transform.children.Add(transform);
			}
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value) {
			// Only the flag changes in this stub; Unity also sends OnEnable or OnDisable to the
			// object's scripts.
			active = value;
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation;
		public Transform parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
	}

	public class RectTransform : Transform { }

	public class MonoBehaviour : Component {
		public void Invoke(string methodName, float time) {
			Engine.Run(this, Engine.After(time, () => Engine.Send(this, methodName)));
		}

		public void StartCoroutine(IEnumerator routine) {
			Engine.Run(this, routine);
		}
	}

	/// <summary>
	/// The host's side: the open scene's objects, the code that builds each scene, and one frame of 0.02 s.
	/// </summary>
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		internal static List<GameObject> doomed = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		class Routine {
			public Object owner;
			public IEnumerator steps;
			public float wait;
		}

		public static void Open(string name) {
			objects.ToList().ForEach(Remove);
			routines.Clear();
			contacts.Clear();
			scene = name;
			Console.WriteLine("scene: " + name);
			scenes[name]();
			Wake();
			Each(null);
		}

		public static void Frame() {
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				Physics();
			}
			Each("Update");
			foreach (Routine routine in routines.ToList()) {
				// A routine is dropped only once its owner is destroyed. Unity also stops a
				// script's coroutines when its GameObject is deactivated.
				if (routine.owner == null) {
					routines.Remove(routine);
				} else if ((routine.wait -= Time.deltaTime) <= 0) {
					Step(routine);
				}
			}
			Input.pressed = null;
			doomed.ForEach(Remove);
			doomed.Clear();
			if (SceneManager.next != null) {
				string next = SceneManager.next;
				SceneManager.next = null;
				Open(next);
			}
		}

		internal static void Wake() {
			foreach (MonoBehaviour script in Running<MonoBehaviour>()) {
				if (!script.awake) {
					script.awake = true;
					Send(script, "Awake");
				}
			}
		}

		// Start comes before a script's first other message.
		static void Each(string message) {
			foreach (MonoBehaviour script in Running<MonoBehaviour>()) {
				if (!script.started) {
					script.started = true;
					Send(script, "Start");
				}
				if (message != null) Send(script, message);
			}
		}

		internal static void Send(Component script, string message, params object[] args) {
			try {
				script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void Run(Object owner, IEnumerator steps) {
			Routine routine = new Routine { owner = owner, steps = steps };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine) {
			try {
				if (routine.steps.MoveNext()) {
					routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
					return;
				}
			} catch (Exception e) {
				Console.WriteLine(e);
			}
			routines.Remove(routine);
		}

		internal static IEnumerator After(float time, Action action) {
			yield return new WaitForSeconds(time);
			action();
		}

		static List<T> Running<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		static void Remove(GameObject obj) {
			obj.gone = true;
			obj.components.ForEach(c => c.gone = true);
			objects.Remove(obj);
			obj.transform.children.ForEach(c => Remove(c.gameObject));
		}

		// Bodies fall and move by their velocity; boxes that begin to overlap tell the scripts of both objects.
		static void Physics() {
			foreach (Rigidbody2D body in Running<Rigidbody2D>()) {
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			List<Collider2D> colliders = Running<Collider2D>();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 d = a.transform.position - b.transform.position;
					if (Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y
						&& touching.Add((a, b)) && !contacts.Contains((a, b))) {
						// Any two overlapping boxes are reported in this stub. Unity sends
						// OnTriggerEnter2D only when one collider is a trigger and at least one
						// object has a Rigidbody2D.
						foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
							foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>())
								Send(script, "OnTriggerEnter2D", other);
					}
				}
			}
			contacts = touching;
		}
	}
}
