using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Game {

	/// <summary>Starts the program on a scene from a fresh engine and, unless kept, an empty PlayerPrefs store.</summary>
	public static void Begin (string scene, bool keepPrefs = false) {
		Engine.Reset ();
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "prefs-" + Environment.ProcessId + ".txt");
		if (!keepPrefs)
			File.Delete (PlayerPrefs.path);
		UnityEngine.Random.InitState (7);
		Program.Start (scene);
	}
}
