// Stand-in for Unity's Input, KeyCode, Application and PlayerPrefs, written from this project's
// callers. The keys are those the host holds; PlayerPrefs keeps its ints in a small file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode { A, D, H, M, S, Space, LeftArrow, RightArrow }

	public static class Input {
		public static bool GetKey (KeyCode key) => Engine.keys.Contains (key);

		// Held this frame and not the one before.
		public static bool GetKeyDown (KeyCode key) => GetKey (key) && !Engine.keysBefore.Contains (key);

		public static bool anyKey => Engine.keys.Count > 0;
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }

		// The level is loaded at the end of the frame.
		public static void LoadLevel (string name) => Engine.pendingLevel = name;
	}

	public static class PlayerPrefs {
		/// <summary>The file that holds the values, one "key=value" a line.</summary>
		public static string path = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData), "unity3d", "Assembly-CSharp", "prefs.txt");

		public static int GetInt (string key, int defaultValue = 0) => Read ().TryGetValue (key, out int value) ? value : defaultValue;

		public static void SetInt (string key, int value) {
			Dictionary<string, int> values = Read ();
			values[key] = value;
			Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (path)));
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}

		static Dictionary<string, int> Read () => !File.Exists (path) ? new Dictionary<string, int> () :
			File.ReadAllLines (path).Select (line => line.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]));
	}
}
