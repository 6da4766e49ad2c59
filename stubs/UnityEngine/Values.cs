// Stand-in for Unity's value types and static services (Vector2, Vector3, Quaternion, Bounds, Mathf,
// Time, Random, Debug), written from this project's callers.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public static Quaternion identity => default;
	}

	public struct Bounds {
		public Vector3 center, extents;

		public Bounds (Vector3 center, Vector3 size) {
			this.center = center;
			extents = new Vector3 (size.x / 2, size.y / 2, size.z / 2);
		}
	}

	public static class Mathf {
		public static float Sin (float f) => (float)Math.Sin (f);
	}

	public static class Time {
		/// <summary>
		/// This stub fixes deltaTime at 0.02 for every frame. In Unity it is the measured length of
		/// the last frame.
		/// </summary>
		public static float deltaTime => 0.02f;
		public static float time { get; internal set; }
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static void InitState (int seed) => random = new System.Random (seed);

		public static float value => (float)random.NextDouble ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Debug {
		// The engine's log; a player does not see it.
		public static void Log (object message) => Console.Error.WriteLine (message);
	}
}
