// Builds the game's scenes from its own components, in place of Unity's scene files, and tells
// what a player would see.
using UnityEngine;

public static class Scenes {

	public static void Build (string name) {
		switch (name) {
		case "title":
		case "help":
			// Both screens leave through TitleScreen: H shows help, any other key starts the game.
			new GameObject (name).AddComponent<TitleScreen> ();
			break;
		}
	}

	public static string Status () => Application.loadedLevelName;
}
