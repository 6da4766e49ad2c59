using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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

	/// <summary>Starts "main" and lets the player land on the floor; with clear, no arrangements are left.</summary>
	public static Player Main (bool clear = true, bool keepPrefs = false) {
		Begin ("main", keepPrefs);
		Program.Step ("- 20");
		if (clear)
			foreach (Arrangement arrangement in Object.FindObjectsOfType<Arrangement> ())
				Object.Destroy (arrangement.gameObject);
		return Get<Player> ("Player");
	}

	public static T Get<T> (string name) where T : Component => GameObject.Find (name).GetComponent<T> ();

	/// <summary>The arrangement prefab of the scene's first arrangement, which holds the other prefabs.</summary>
	public static Arrangement Parts => Get<WorldGen> (".WorldGen").arrangements[0].prefabArrangement.GetComponent<Arrangement> ();

	public static GameObject Place (GameObject prefab, float x, float y) =>
		(GameObject)Object.Instantiate (prefab, new Vector3 (x, y, 5), Quaternion.identity);

	public static string Sprite (this Player player) => player.GetComponent<SpriteRenderer> ().sprite.name;

	public static string LastSound => Get<AudioSource> (".SoundManager").clip.name;

	public static string Score => Get<ScoreKeeper> (".ScoreKeeper").textScore.text;

	public static string FinalScore => Get<ScoreKeeper> (".ScoreKeeper").textScoreFinal.text;
}
