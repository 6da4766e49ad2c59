// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, Transform),
// written from this project's callers. Positions ignore rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, an object that was destroyed counts as null.
		public static implicit operator bool (Object o) => !(o is null) && !o.destroyed;
		public static bool operator == (Object a, Object b) => a ? (object)a == b : !b;
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => base.Equals (o);
		public override int GetHashCode () => base.GetHashCode ();

		/// <summary>
		/// This stub ignores the rotation and requires the original to be a GameObject. Unity
		/// applies the rotation and can also instantiate components.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = ((GameObject)original).Clone (null);
			copy.transform.position = position;
			return copy;
		}

		/// <summary>
		/// In this stub the object and its children go at once. Unity destroys them at the end of
		/// the current frame and also accepts components.
		/// </summary>
		public static void Destroy (Object obj) => ((GameObject)obj).Remove ();

		public static void DestroyObject (Object obj) => Destroy (obj);

		public static void DontDestroyOnLoad (Object obj) => ((GameObject)obj).kept = true;

		public static T[] FindObjectsOfType<T> () where T : Component =>
			Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool kept;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;

		public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		/// <summary>
		/// This stub also searches inactive children. Unity's default search returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T> () ?? transform.children.Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);

		public T GetComponentInParent<T> () where T : Component =>
			GetComponent<T> () ?? (transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<T> ());

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		// Copies the tree with its components and their field values; the copy takes part in frames.
		internal GameObject Clone (Transform parent) {
			GameObject copy = new GameObject (name) { activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components.Where (c => !(c is Transform))) {
				Component clone = component.Copy ();
				clone.gameObject = copy;
				copy.components.Add (clone);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone (copy.transform);
			return copy;
		}

		internal void Remove () {
			transform.parent?.children.Remove (transform);
			Kill ();
		}

		void Kill () {
			destroyed = true;
			Engine.objects.Remove (this);
			foreach (Component component in components)
				component.destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Kill ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

		internal Component Copy () => (Component)MemberwiseClone ();
	}

	public class MonoBehaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public sealed class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		// Setting the parent keeps the world position.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public int childCount => children.Count;

		public Transform GetChild (int index) => children[index];

		public Transform FindChild (string name) => children.FirstOrDefault (t => t.name == name);
	}
}
