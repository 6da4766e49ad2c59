// The start: does the engine's part for the game's scripts. It builds the scenes in code (Scenes.cs),
// starts on "title", and reads typed lines "KEYS FRAMES" (KEYS is "-" for none, or KeyCode names
// joined by commas, held for FRAMES frames); after each line it prints one status line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main () {
		Start ("title");
		string line;
		while ((line = Console.ReadLine ()) != null)
			if (line.Trim () != "")
				Console.WriteLine (Step (line));
	}

	public static void Start (string scene) {
		Engine.sceneBuilder = Scenes.Build;
		Engine.Load (scene);
	}

	public static string Step (string line) {
		string[] parts = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		Engine.keys = new HashSet<KeyCode> (parts[0] == "-" ? new KeyCode[0] : parts[0].Split (',').Select (Enum.Parse<KeyCode>));
		for (int frame = parts.Length > 1 ? int.Parse (parts[1]) : 1; frame > 0; frame--)
			Engine.Frame ();
		return Scenes.Status ();
	}
}
