// Stand-in for the Unity engine's own work, which the example runs in its place: frames of 0.02 s
// (Start, FixedUpdate, 2D contacts, Update, then a pending level load), prefabs and scene loading.
// Not a Unity type: the host calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static HashSet<KeyCode> keysBefore = new HashSet<KeyCode> ();
		internal static string pendingLevel;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Builds the named scene, in place of Unity's scene files.</summary>
		public static Action<string> sceneBuilder;

		/// <summary>The keys held in the coming frames.</summary>
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		/// <summary>Makes a tree a template: it takes no part in frames, Find or contacts until instantiated.</summary>
		public static GameObject MakePrefab (GameObject root) {
			objects.Remove (root);
			foreach (Transform child in root.transform.children)
				MakePrefab (child.gameObject);
			return root;
		}

		/// <summary>Takes out every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
		public static void Load (string name) {
			foreach (GameObject g in objects.ToArray ())
				if (g.transform.parent == null && !g.kept)
					g.Remove ();
			Application.loadedLevelName = name;
			sceneBuilder (name);
		}

		/// <summary>Takes out every object, kept ones too, and forgets keys and contacts.</summary>
		public static void Reset () {
			foreach (GameObject g in objects.ToArray ())
				g.Remove ();
			keys.Clear ();
			keysBefore.Clear ();
			contacts.Clear ();
			pendingLevel = null;
		}

		public static void Frame () {
			Time.time += Time.deltaTime;
			List<MonoBehaviour> fresh;
			while ((fresh = Behaviours ().Where (b => !b.started && Runs (b)).ToList ()).Count > 0)
				foreach (MonoBehaviour b in fresh.Where (Runs)) {
					b.started = true;
					Call (b, "Start");
				}
			Send ("FixedUpdate");
			Contacts ();
			Send ("Update");
			keysBefore = new HashSet<KeyCode> (keys);
			if (pendingLevel != null) {
				string name = pendingLevel;
				pendingLevel = null;
				Load (name);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours () =>
			objects.ToArray ().SelectMany (g => g.components.ToArray ()).OfType<MonoBehaviour> ();

		static bool Runs (MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

		static void Send (string method) {
			foreach (MonoBehaviour b in Behaviours ())
				if (b.started && Runs (b))
					Call (b, method);
		}

		static void Call (Component target, string method, params object[] args) {
			(Type, string) key = (target.GetType (), method);
			if (!methods.TryGetValue (key, out MethodInfo info))
				methods[key] = info = key.Item1.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			info?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// Boxes under different roots touch when they overlap or lie at most 0.01 apart.
		static void Contacts () {
			List<Collider2D> all = objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType<Collider2D> ().ToList ();
			List<GameObject> roots = all.Select (Root).ToList ();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if (roots[i] != roots[j] && all[i].IsTouching (all[j]))
						now.Add ((all[i], all[j]));
			foreach ((Collider2D a, Collider2D b) in now.Where (p => !contacts.Contains (p)).ToList ())
				Tell (a, b, "OnCollisionEnter2D");
			foreach ((Collider2D a, Collider2D b) in contacts.Where (p => !now.Contains (p)).ToList ())
				Tell (a, b, "OnCollisionExit2D");
			contacts = now;
		}

		// Sent to the behaviours of each collider's root object, where a scene puts the Rigidbody2D;
		// nothing is sent once either side is destroyed.
		static void Tell (Collider2D a, Collider2D b, string message) {
			foreach ((Collider2D self, Collider2D other) in new[] { (a, b), (b, a) })
				foreach (MonoBehaviour behaviour in Root (self).components.OfType<MonoBehaviour> ().ToList ())
					if (self && other)
						Call (behaviour, message, new Collision2D (other));
		}

		static GameObject Root (Component c) {
			Transform t = c.transform;
			while (t.parent != null)
				t = t.parent;
			return t.gameObject;
		}
	}
}
