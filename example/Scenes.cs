// Builds the game's scenes from its own components, in place of Unity's scene files, and tells
// what a player would see. Art and sounds are blank placeholders with a name, a size or a length.
using System.Linq;
using UnityEngine;
using Info = WorldGen.ArrangementInfo;

public static class Scenes {

	/// <summary>
	/// Engine.Load calls this through Engine.sceneBuilder after removing the last scene's roots. A
	/// name other than these three builds nothing, so only objects kept by DontDestroyOnLoad
	/// remain.
	/// </summary>
	public static void Build (string name) {
		switch (name) {
		case "title":
		case "help":
			// Both screens leave through TitleScreen: H shows help, any other key starts the game.
			new GameObject (name).AddComponent<TitleScreen> ();
			break;
		case "main":
			BuildMain ();
			break;
		}
	}

	/// <summary>
	/// Outside main the status is just the scene name. In main each part is looked up by the exact
	/// name BuildMain gives it, so renaming an object there means renaming it here too.
	/// </summary>
	public static string Status () {
		if (Application.loadedLevelName != "main")
			return Application.loadedLevelName;
		Player player = GameObject.Find ("Player").GetComponent<Player> ();
		WorldGen world = GameObject.Find (".WorldGen").GetComponent<WorldGen> ();
		ScoreKeeper keeper = GameObject.Find (".ScoreKeeper").GetComponent<ScoreKeeper> ();
		Vector3 at = player.transform.position;
		// Positions print with two decimals, so an x of 1.234 shows as x=1.23. A dead player's
		// sprite name is followed by " DEAD".
		string status = string.Format ("main x={0:F2} y={1:F2} sprite={2}{3} | row {4} {5} | {6}", at.x, at.y,
			player.GetComponent<SpriteRenderer> ().sprite.name, player.isPlayerDead ? " DEAD" : "",
			world.currentLevel, world.GetCurrentLevel (), keeper.textScore.text);
		// The final text is null until it is set, and it holds line breaks, as in "Score:
		// 0\nHigh Score:   0". These become " / " so the status stays on one line.
		if (!string.IsNullOrEmpty (keeper.textScoreFinal.text))
			status += " | " + keeper.textScoreFinal.text.Replace ("\n", " / ");
		status += string.Format (" | camera {0:F2}", world.cameraObj.transform.position.y);
		// BuildMain does not make the sound manager, so sound is reported only when an active
		// object of that name exists. A clip that is not yet set prints as none.
		GameObject sounds = GameObject.Find (".SoundManager");
		if (sounds) {
			AudioSource effects = sounds.GetComponent<AudioSource> ();
			status += string.Format (" | sound {0}, music {1}, effects {2}", effects.clip?.name ?? "none",
				GameObject.Find (".SoundManagerBackground").GetComponent<AudioSource> ().volume, effects.volume);
		}
		MobSpeak mob = GameObject.Find ("Mob").GetComponent<MobSpeak> ();
		// The taunt is reported only while its bubble is itself active.
		if (mob.bubble.activeSelf && mob.text.text != null)
			status += " | mob: " + mob.text.text.Replace ("\n", " ");
		return status;
	}

	static void BuildMain () {
		// The camera holds the screen edges, the mob at the bottom of the view and the game-over
		// panel's resting place.
		GameObject camera = new GameObject ("Main Camera");
		// The edges are children of the camera, so they rise with it. Each is 40 tall, reaching 20
		// above and below the camera's centre, and they sit 8.5 to either side.
		Box (camera, "Warp.Left", -8.5f, 0, 1, 40);
		Box (camera, "Warp.Right", 8.5f, 0, 1, 40);
		GameObject mob = Child (camera, "Mob", 0, -5.5f);
		// It is 16 wide, the full span of a row of sixteen tiles from x -8 to 8.
		Box (mob, "Hazard Collider", 0, 0, 16, 1);
		Animate (mob, "mob1", "mob2");
		MobSpeak speak = mob.AddComponent<MobSpeak> ();
		speak.bubble = Child (mob, "Bubble", 0, 1.5f);
		speak.text = Child (speak.bubble, "Taunt", 0, 0).AddComponent<TextMesh> ();

		// The panel waits 12 above the camera's centre with its MoveTo disabled. After a death the
		// tests see it come to rest at GameOver Rest, which is the camera's centre.
		GameObject panel = Child (camera, "GameOver Panel", 0, 12);
		MoveTo move = panel.AddComponent<MoveTo> ();
		move.moveTo = Child (camera, "GameOver Rest", 0, 0).transform;
		move.enabled = false;
		GameOver gameOver = panel.AddComponent<GameOver> ();
		gameOver.moveTo = new[] { move };

		// The final text lives on the panel, so it travels with the panel.
		ScoreKeeper keeper = new GameObject (".ScoreKeeper").AddComponent<ScoreKeeper> ();
		keeper.textScore = Child (camera, "Score", -6, 4.5f).AddComponent<UnityEngine.UI.Text> ();
		keeper.textScore.text = "Score:   0";
		keeper.textScoreFinal = panel.AddComponent<UnityEngine.UI.Text> ();

		// The player is a root, which matters for contacts. Engine pairs only colliders under
		// different roots and sends the messages to root behaviours, so the foot, head and body
		// boxes all report to Player.
		GameObject playerObj = Child (null, "Player", 0, -1.5f);
		// The assignments below fix the index order: 0 idle, 1 jump, 2 to 4 the walk cycle, 5
		// dead.
		Sprite[] art = Art ("idle", "jump", "walk1", "walk2", "walk3", "dead");
		playerObj.AddComponent<SpriteRenderer> ().sprite = art[0];
		Player player = playerObj.AddComponent<Player> ();
		player.spritePlayerIdle = art[0];
		player.spritePlayerJump = art[1];
		player.spritePlayerWalk = art.Skip (2).Take (3).ToArray ();
		player.spritePlayerDead = art[5];
		player.audioDied = new AudioClip ("died", 1);
		player.audioGrunts = new[] { new AudioClip ("grunt1", 0.3f), new AudioClip ("grunt2", 0.3f) };
		player.gameOver = gameOver;
		camera.AddComponent<CameraControl> ().objectToFollow = playerObj;
		// The foot's bottom lies at y - 0.5 (0.425 + 0.15 / 2) and the head's top at y + 0.5. So a
		// player standing on a tile whose top is at t sits at t + 0.5, as the tests expect.
		Box (playerObj, "Foot Collider", 0, -0.425f, 0.5f, 0.15f);
		Box (playerObj, "Head Collider", 0, 0.425f, 0.5f, 0.15f);
		Box (playerObj, "Body Collider", 0, 0, 0.8f, 0.6f);

		WorldGen world = new GameObject (".WorldGen").AddComponent<WorldGen> ();
		world.cameraObj = camera;
		world.audioSoundtrack = new AudioClip ("soundtrack", 60);
		GameObject background = new GameObject ("Background");
		background.AddComponent<SpriteRenderer> ().sprite = new Sprite ("background", 16, 10);
		// MakePrefab takes the background out of frames, lookups and contacts, so WorldGen holds
		// only the template.
		world.prefabBackground = Engine.MakePrefab (background);

		// Order matters here. Arrangement reads index 0 as standard, 1 as pass-through, 2 and 3 as
		// the bonuses and 4 as the hazard, and the lines below index the array the same way.
		GameObject[] parts = {
			world.prefabPlatformStandard = Platform ("Platform.Standard", true),
			Platform ("Platform.PassThru", false),
			Thing<Bonus> ("Bonus.Coin", "Bonus Collider"),
			Thing<Bonus> ("Bonus.Gem", "Bonus Collider"),
			Thing<Hazard> ("Hazard.Spikes", "Hazard Collider"),
		};
		foreach (Bonus bonus in parts.Skip (2).Take (2).Select (p => p.GetComponent<Bonus> ()))
			bonus.audio = new AudioClip ("bonus", 0.5f);
		Animate (parts[2], "coin1", "coin2");
		Animate (parts[3], "gem1", "gem2");
		// Only the gem bobs; the coin just animates.
		Bobble bob = parts[3].AddComponent<Bobble> ();
		bob.intensity = 0.1f;
		bob.speed = 2;
		// The components are added before this so that Instantiate's copies carry them. Once made
		// prefabs, the originals no longer run or collide.
		foreach (GameObject part in parts)
			Engine.MakePrefab (part);

		// Rows of sixteen tiles: P pass-through, S standard, B pass-through with a bonus above,
		// H standard with a hazard above.
		world.arrangements = new[] {
			Arrangement (Info.Type.Easy, parts, "PPPPP...PPBPPPPP", "..PPHPPBPP..SSPP"),
			Arrangement (Info.Type.Medium, parts, "PPPHPP..PPBPPSSP", "SSPPPPB.PPPHPP.."),
			Arrangement (Info.Type.Hard, parts, "PPH..PPBPP..HPPP", "..PPSSPP.PPBPP..", "PHP..PPPPH..PPBP"),
			Arrangement (Info.Type.Brutal, parts, "PH..PBP..HP..PHP", "..SHP..PPBP..HS."),
			Arrangement (Info.Type.Impossible, parts, "H.PH.P.HBP.H.PH.", ".HP.HBP.H.PHP.H."),
		};
	}

	static void Animate (GameObject thing, params string[] frames) {
		Sprite[] art = Art (frames);
		(thing.GetComponent<SpriteRenderer> () ?? thing.AddComponent<SpriteRenderer> ()).sprite = art[0];
		thing.AddComponent<AnimSimple> ().sprites = art;
	}

	/// <summary>
	/// Each row string must hold at least sixteen characters, and only the first sixteen are read.
	/// The tiles made here are plain named objects with no components; the prefabs reach the
	/// Arrangement component separately.
	/// </summary>
	static Info Arrangement (Info.Type type, GameObject[] parts, params string[] rows) {
		GameObject root = new GameObject (type.ToString ());
		Arrangement arrangement = root.AddComponent<Arrangement> ();
		arrangement.prefabPlatformStandard = parts[0];
		arrangement.prefabPlatformPassThru = parts[1];
		arrangement.prefabBonuses = new[] { parts[2], parts[3] };
		arrangement.prefabHazards = new[] { parts[4] };
		// Row j lies at 1.5 j - 0.75 levels, on WorldGen's grid; a jump of about 1.65 reaches the next.
		for (int j = 0; j < rows.Length; j++)
			for (int i = 0; i < 16; i++) {
				char c = rows[j][i];
				// With two rows, y is -1.5 and then 0; with three, it is -2.25, -0.75 and 0.75. x
				// runs from -7.5 for the first tile to 7.5 for the last.
				float x = i - 7.5f, y = 1.5f * j - 0.75f * rows.Length;
				if (c != '.')
					Child (root, (c == 'S' || c == 'H' ? "Standard" : "PassThru") + i, x, y);
				// The thing sits 0.65 above its tile. With the tile 0.3 tall and the thing 0.6
				// tall, that leaves 0.2 between the tile's top at 0.15 and the thing's bottom at
				// 0.35.
				if (c == 'B' || c == 'H')
					Child (root, (c == 'B' ? "Bonus" : "Hazard") + i, x, y + 0.65f);
			}
		// levels is the row count, so a three-row arrangement spans three levels.
		return new Info { type = type, levels = rows.Length, prefabArrangement = Engine.MakePrefab (root) };
	}

	/// <summary>
	/// Standard tiles get a solid bottom and PassThru tiles do not. The tests show the player
	/// rising through PassThru tiles and bumping its head under Standard ones.
	/// </summary>
	static GameObject Platform (string name, bool solidBottom) {
		GameObject platform = Thing<Platform> (name, "Platform Collider", 1, 0.3f);
		platform.GetComponent<Platform> ().solidBottom = solidBottom;
		return platform;
	}

	/// <summary>
	/// The sprite and the collider share one size, 0.6 square by default. The collider sits on a
	/// child named by the collider argument, so its contacts are sent to this thing's root.
	/// </summary>
	static GameObject Thing<T> (string name, string collider, float width = 0.6f, float height = 0.6f) where T : Component, new() {
		GameObject thing = new GameObject (name);
		thing.AddComponent<SpriteRenderer> ().sprite = new Sprite (name, width, height);
		thing.AddComponent<T> ();
		Box (thing, collider, 0, 0, width, height);
		return thing;
	}

	/// <summary>
	/// The parent is set before localPosition so that x and y are relative to it; a null parent
	/// makes a root.
	/// </summary>
	static GameObject Child (GameObject parent, string name, float x, float y) {
		GameObject child = new GameObject (name);
		child.transform.parent = parent?.transform;
		child.transform.localPosition = new Vector3 (x, y);
		return child;
	}

	static void Box (GameObject parent, string name, float x, float y, float width, float height) =>
		Child (parent, name, x, y).AddComponent<BoxCollider2D> ().size = new Vector2 (width, height);

	/// <summary>
	/// Every frame is a 1 by 1 sprite that differs only by name.
	/// </summary>
	static Sprite[] Art (params string[] names) => names.Select (n => new Sprite (n, 1, 1)).ToArray ();
}
