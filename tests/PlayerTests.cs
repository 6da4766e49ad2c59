/*
 * Checks the player's rules through typed key lines. It covers walking, facing and friction, a
 * single jump with its grunt, a jump just after a ledge, passing up through PassThru tiles and
 * bumping under Standard ones, wrapping at the screen edges, dying on a hazard, scoring bonuses
 * and height, and keeping the best score in PlayerPrefs between runs. Each test starts from
 * Game.Main with the arrangements cleared, so the player meets only what the test places.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests {

	static float X (Player p) => p.transform.position.x;
	static float Y (Player p) => p.transform.position.y;

	/// <summary>Runs frames and gives the highest y the player reached.</summary>
	static float Top (Player p, int frames) =>
		Enumerable.Range (0, frames).Max (_ => { Program.Step ("- 1"); return Y (p); });

	[Fact]
	public void WalksAndFacesEachWayCyclingWalkFramesAndFrictionStopsIt () {
		Player p = Game.Main ();
		float start = X (p);
		HashSet<string> frames = new HashSet<string> ();
		for (int i = 0; i < 15; i++) {
			Program.Step ("D 1");
			frames.Add (p.Sprite ());
		}
		Assert.True (X (p) > start + 1);
		// Facing is the sign of localScale.x: 1 for right, -1 for left, set alike by either key of
		// each pair.
		Assert.Equal (1, p.transform.localScale.x);
		Assert.Equal (3, frames.Count (f => f.StartsWith ("walk")));

		Program.Step ("LeftArrow 30");
		Assert.True (X (p) < start - 1);
		Assert.Equal (-1, p.transform.localScale.x);
		Program.Step ("RightArrow 2");
		Assert.Equal (1, p.transform.localScale.x);
		Program.Step ("A 5");
		Assert.Equal (-1, p.transform.localScale.x);

		Program.Step ("- 5");
		// Within five frames of release friction has stopped the player, so the next five leave x
		// unchanged.
		float stopped = X (p);
		Assert.Equal ("idle", p.Sprite ());
		Program.Step ("- 5");
		Assert.Equal (stopped, X (p));
	}

	[Fact]
	public void JumpsOnceFromTheGroundWithAGruntAndLands () {
		Player p = Game.Main ();
		float ground = Y (p);
		Program.Step ("Space 1");
		Assert.StartsWith ("grunt", Game.LastSound);
		Assert.Equal ("jump", p.Sprite ());
		// Space again in the air adds nothing.
		float top = Top (p, 4);
		Program.Step ("Space 1");
		// The peak must be 1.6 to 1.7 above the ground, enough to reach a tile row 1.5 higher.
		// After 55 frames the player is back at the exact starting height.
		Assert.InRange (System.Math.Max (top, Top (p, 50)) - ground, 1.6f, 1.7f);
		Assert.Equal (ground, Y (p));
		Assert.Equal ("idle", p.Sprite ());
	}

	[Fact]
	public void JumpsJustAfterWalkingOffALedge () {
		Player p = Game.Main ();
		float ground = Y (p);
		foreach (Platform tile in Object.FindObjectsOfType<Platform> ().Where (t => t.transform.position.x > 1 && t.transform.position.x < 4))
			Object.Destroy (tile.gameObject);
		for (int i = 0; i < 40 && p.platformsCollidingWith > 0; i++)
			Program.Step ("D 1");
		Assert.Equal (0, p.platformsCollidingWith);
		Program.Step ("Space 1");
		// Rising more than 1 shows the jump was allowed while no platform was touched.
		Assert.True (Top (p, 10) > ground + 1);
	}

	[Fact]
	public void PassesUpThroughAPassThruPlatformAndBumpsItsHeadOnAStandardOne () {
		Player p = Game.Main ();
		Game.Place (Game.Parts.prefabPlatformPassThru, -0.5f, -1);
		Game.Place (Game.Parts.prefabPlatformPassThru, 0.5f, -1);
		Program.Step ("Space 1");
		Program.Step ("- 40");
		// The two tiles cover the player's whole width, and their top is -1 + 0.15 = -0.85. The
		// foot's bottom lies 0.5 below the player, so standing on them puts y at -0.35.
		Assert.Equal (-0.35f, Y (p), 3);
		Assert.Equal ("idle", p.Sprite ());

		Game.Place (Game.Parts.prefabPlatformStandard, 0, 0.5f);
		Program.Step ("Space 1");
		// The Standard tile's bottom is at 0.35 and the head's top starts at 0.15, so the rise
		// stops after about 0.2.
		Assert.InRange (Top (p, 40) - -0.35f, 0.1f, 0.3f);
		Assert.Equal (-0.35f, Y (p), 3);
	}

	[Fact]
	public void WalkingIntoAScreenEdgePutsThePlayerAtTheOtherEdgeOnce () {
		Player p = Game.Main ();
		foreach ((string keys, int sign) in new[] { ("D", -1), ("A", 1) }) {
			int wraps = 0;
			for (int i = 0; i < 100; i++) {
				float x = X (p);
				Program.Step (keys + " 1");
				// A change of more than 1 in a single frame can only be a wrap. Walking right must
				// end with x negative, and walking left with x positive.
				if (System.Math.Abs (X (p) - x) > 1)
					wraps++;
			}
			Assert.Equal (1, wraps);
			Assert.Equal (sign, System.Math.Sign (X (p)));
		}
	}

	[Fact]
	public void AHazardKillsAndTheGameOverPanelShowsTheScoreThenAKeyAfterASecondLeadsToTitle () {
		Player p = Game.Main ();
		Game.Place (Game.Parts.prefabHazards[0], 1.5f, -1.85f);
		Assert.Contains (" DEAD ", Program.Step ("D 12"));
		Assert.Equal ("dead", p.Sprite ());
		Assert.Equal ("died", Game.LastSound);
		float y = Y (p);
		// The dead player first pops up, then falls, yet the scene is still main 30 frames later.
		Assert.True (Top (p, 5) > y);
		Assert.StartsWith ("main", Program.Step ("D 30"));
		Assert.True (Y (p) < y);
		Program.Step ("- 25");
		Assert.Equal (Game.Get<Transform> ("GameOver Rest").position.y, Game.Get<Transform> ("GameOver Panel").position.y, 3);
		Assert.Equal ("Score:   0\nHigh Score:   0", Game.FinalScore);
		Assert.Equal ("title", Program.Step ("D 1"));
	}

	[Fact]
	public void ABonusTouchedByBodyOrFeetScoresOnceButNotByTheHeadAlone () {
		Player p = Game.Main ();
		// Touching the coin with the body while walking collects it for 300.
		GameObject coin = Game.Place (Game.Parts.prefabBonuses[0], 1.5f, -1.85f);
		Program.Step ("D 12");
		Assert.False (coin);
		Assert.Equal ("bonus", Game.LastSound);
		Assert.Equal ("Score:   300", Game.Score);

		Program.Step ("- 20");
		coin = Game.Place (Game.Parts.prefabBonuses[0], X (p), 0.5f);
		Program.Step ("Space 1");
		Program.Step ("- 40");
		// Only the head met the coin above, so the coin remains.
		Assert.True (coin);

		// Feet and body touch it in the same step.
		Game.Place (Game.Parts.prefabBonuses[0], X (p), -2);
		Program.Step ("- 1");
		// Two colliders touching in one frame still score once: 300 more, for 600.
		Assert.Equal ("Score:   600", Game.Score);
	}

	[Fact]
	public void TheScoreCountsHeightAndBonusesAndKeepsTheBestAcrossRuns () {
		Player p = Game.Main ();
		foreach (float row in new[] { -1f, 0.5f, 2f }) {
			Game.Place (Game.Parts.prefabPlatformPassThru, -0.5f, row);
			Game.Place (Game.Parts.prefabPlatformPassThru, 0.5f, row);
			Program.Step ("Space 1");
			Program.Step ("- 40");
		}
		// Three rows 1.5 apart leave the player on the top tile at 2 + 0.15 + 0.5 = 2.65, and
		// height alone has scored 200.
		Assert.Equal (2.65f, Y (p), 3);
		Assert.Equal ("Score:   200", Game.Score);
		Game.Place (Game.Parts.prefabBonuses[0], 0, 2.65f);
		Game.Place (Game.Parts.prefabHazards[0], 0, 3.6f);
		Program.Step ("Space 1");
		Program.Step ("- 10");
		// The coin adds 300 for 500, and the hazard above ends the run with 500 as the high score.
		Assert.Equal ("Score:   500\nHigh Score:   500", Game.FinalScore);

		// keepPrefs keeps the file, so the new run's 0 shows under the kept best of 500, stored as
		// TheTopScore.
		Game.Main (keepPrefs: true);
		Game.Place (Game.Parts.prefabHazards[0], 0, -1.85f);
		Program.Step ("- 2");
		Assert.Equal ("Score:   0\nHigh Score:   500", Game.FinalScore);
		Assert.Equal (500, PlayerPrefs.GetInt ("TheTopScore"));
	}
}
