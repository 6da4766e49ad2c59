// Stand-in for Unity's sprite, text, sound and 2D collider components (Sprite, SpriteRenderer,
// TextMesh, UI.Text, AudioClip, AudioSource, Collider2D, BoxCollider2D, Collision2D), written from
// this project's callers. Art and sounds are placeholders with a name, a size or a length.
using System;

namespace UnityEngine {

	public class Sprite : Object {
		internal readonly Vector3 size;

		public Sprite (string name, float width, float height) {
			this.name = name;
			size = new Vector3 (width, height);
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;

		// The sprite's size around the object's position.
		public Bounds bounds => new Bounds (transform.position, sprite.size);
	}

	public class TextMesh : Component {
		public string text;
	}

	public class AudioClip : Object {
		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class AudioSource : Component {
		float? playedAt;

		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play () => playedAt = Time.time;

		// From Play until the clip's length has passed, and always while looping.
		public bool isPlaying => playedAt != null && clip && (loop || Time.time - playedAt < clip.length);
	}

	public abstract class Collider2D : Component {
		public abstract Bounds bounds { get; }

		// Overlapping or at most 0.01 apart, Unity's default contact offset.
		public bool IsTouching (Collider2D other) {
			Bounds a = bounds, b = other.bounds;
			return Math.Abs (a.center.x - b.center.x) <= a.extents.x + b.extents.x + 0.01f
				&& Math.Abs (a.center.y - b.center.y) <= a.extents.y + b.extents.y + 0.01f;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);

		public override Bounds bounds => new Bounds (transform.position, new Vector3 (size.x, size.y));
	}

	public class Collision2D {
		public Collision2D (Collider2D collider) => this.collider = collider;

		/// <summary>The other collider.</summary>
		public Collider2D collider { get; }
		public GameObject gameObject => collider.gameObject;
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text;
	}
}
