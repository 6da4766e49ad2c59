/*
 * Drives the whole main scene through Program.Step and checks what the frames leave behind. It
 * covers how fast the camera rises and when its mob catches the player, how the music and effect
 * sources answer keys and scene changes, what the mob says and in what order, and how the simple
 * animations behave. Each test starts with Game.Main, which resets the shared engine, seeds Random
 * with 7 and clears the arrangements, so only objects a test places are in play.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AroundTests {

	[Fact]
	public void TheCameraRisesFasterWithEachDifficultyCatchesUpAndItsMobKillsThePlayerBehind () {
		StringWriter log = new StringWriter ();
		// Debug.Log writes to standard error, so capturing it here lets the difficulty message be
		// checked below.
		Console.SetError (log);
		Player p = Game.Main ();
		Transform camera = Game.Get<Transform> ("Main Camera");
		WorldGen world = Game.Get<WorldGen> (".WorldGen");
		// Speed is the camera's rise over one frame divided by the 0.02 s frame, so a rise of 0.01
		// reads as 0.5.
		float Speed () {
			float y = camera.position.y;
			Program.Step ("- 1");
			return (camera.position.y - y) / Time.deltaTime;
		}
		Assert.Equal (0.5f, Speed (), 3);
		// The further the player is above the camera, the faster it rises: 0.5 when level with it,
		// 3 at 2 above and 10 at 4 above.
		p.transform.position = camera.position + new Vector3 (0, 2);
		Assert.Equal (3, Speed (), 3);
		p.transform.position = camera.position + new Vector3 (0, 4);
		Assert.Equal (10, Speed (), 3);
		Program.Step ("- 60");

		// Each row gets one unmeasured frame before the frame that is checked.
		foreach ((float row, float speed) in new[] { (61f, 1f), (121f, 1.5f), (181f, 2f), (281f, 3f) }) {
			world.currentLevel = row;
			Speed ();
			Assert.Equal (speed, Speed (), 3);
		}
		Assert.Contains ("Increasing difficulty to Impossible (current level: 281)", log.ToString ());

		// Left standing, the player is caught and killed by the camera's mob within 300 frames.
		// After the death the camera rises at only 0.25.
		for (int i = 0; i < 300 && !p.isPlayerDead; i++)
			Program.Step ("- 1");
		Assert.True (p.isPlayerDead);
		Assert.Equal (0.25f, Speed (), 3);
	}

	[Fact]
	public void MusicLoopsAcrossScenesKeysMuteMusicAndEffectsAndAnEffectWaitsUnlessForced () {
		Player p = Game.Main ();
		AudioSource music = Game.Get<AudioSource> (".SoundManagerBackground");
		AudioSource effects = Game.Get<AudioSource> (".SoundManager");
		Assert.Equal ("soundtrack", music.clip.name);
		Assert.True (music.loop);
		// Holding the key for a second frame must not toggle the volume back. The empty line
		// releases the key, so the next press toggles again.
		foreach ((string key, AudioSource source, float on) in new[] { ("M", music, 0.5f), ("S", effects, 1f) }) {
			Assert.Equal (on, source.volume);
			Program.Step (key + " 1");
			Assert.Equal (0, source.volume);
			Program.Step (key + " 2");
			Assert.Equal (0, source.volume);
			Program.Step ("- 1");
			Program.Step (key + " 1");
			Assert.Equal (on, source.volume);
		}

		Program.Step ("Space 1");
		string grunt = Game.LastSound;
		// An effect still playing, here the jump grunt, is not cut off by an unforced Play;
		// passing true replaces it.
		SoundManager.instance.Play (p.audioDied);
		Assert.Equal (grunt, Game.LastSound);
		SoundManager.instance.Play (p.audioDied, true);
		Assert.Equal ("died", Game.LastSound);

		Game.Place (Game.Parts.prefabHazards[0], 0, p.transform.position.y);
		Program.Step ("- 60");
		Assert.Equal ("title", Program.Step ("D 1"));
		// The music survives the trip to title and back to main as the same looping source, and no
		// second copy is made.
		Assert.True (music && music.isPlaying);
		Assert.StartsWith ("main", Program.Step ("D 2"));
		Assert.Same (music, Game.Get<AudioSource> (".SoundManagerBackground"));
	}

	[Fact]
	public void TheMobTauntsWhileThePlayerLivesThenSaysTheDeathLinesInOrderThenNothing () {
		Player p = Game.Main ();
		MobSpeak mob = Game.Get<MobSpeak> ("Mob");
		// Camera control is off so the camera and its mob do not rise to the player before the
		// death is arranged.
		Game.Get<CameraControl> ("Main Camera").enabled = false;
		for (int i = 0; i < 1000 && !mob.bubble.activeSelf; i++)
			Program.Step ("- 1");
		Assert.True (mob.bubble.activeSelf);
		Assert.False (p.isPlayerDead);

		Game.Place (Game.Parts.prefabHazards[0], 0, p.transform.position.y);
		List<string> lines = new List<string> ();
		// A line is counted each time the bubble switches on, and the loop ends after 1000 frames
		// with no new line.
		for (int quiet = 0; quiet < 1000; quiet++) {
			bool shown = mob.bubble.activeSelf;
			Program.Step ("- 1");
			if (!shown && mob.bubble.activeSelf) {
				lines.Add (mob.text.text);
				quiet = 0;
			}
		}
		Assert.Equal (new[] { "We Got Him!", "Rip His\nHead Off!", "We're\nFinally Safe!" }, lines.Take (3));
		Assert.Equal (25, lines.Count);
		Assert.Equal ("Goodbye", lines.Last ());
	}

	[Fact]
	public void AnimationsCycleTheirFramesOrSwitchOffWithoutAndBobbleMovesUpAndDown () {
		Game.Main ();
		SpriteRenderer mob = Game.Get<SpriteRenderer> ("Mob");
		List<string> frames = Enumerable.Range (0, 70).Select (_ => { Program.Step ("- 1"); return mob.sprite.name; }).ToList ();
		Assert.Equal (new[] { "mob1", "mob2", "mob1", "mob2" }, frames.Where ((f, i) => i == 0 || f != frames[i - 1]));

		Transform gem = Game.Place (Game.Parts.prefabBonuses[1], 5, 3).transform;
		float start = gem.position.y, intensity = gem.GetComponent<Bobble> ().intensity;
		List<float> heights = Enumerable.Range (0, 160).Select (_ => { Program.Step ("- 1"); return gem.position.y; }).ToList ();
		Assert.InRange (heights.Max () - start, intensity * 0.99f, intensity * 1.01f);
		Assert.InRange (start - heights.Min (), intensity * 0.99f, intensity * 1.01f);

		Game.Begin ("main");
		Game.Get<AnimSimple> ("Mob").sprites = new Sprite[0];
		Program.Step ("- 1");
		Assert.False (Game.Get<AnimSimple> ("Mob").enabled);
	}
}
