/*
 * Checks world generation after Game.Main: the starting floor and rows, row building and
 * background shifts as the camera rises, and the difficulty chosen from currentLevel. Tests set
 * WorldGen fields directly, then run one Program.Step to see the effect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Info = WorldGen.ArrangementInfo;
using Object = UnityEngine.Object;

public class WorldTests {

	static List<GameObject> Children (Arrangement a) =>
		Enumerable.Range (0, a.transform.childCount).Select (i => a.transform.GetChild (i).gameObject).ToList ();

	[Fact]
	public void StartLaysTheFloorAndBuildsRowsWhoseLocatorsAreReplaced () {
		Game.Main (clear: false);
		Assert.Equal (16, Object.FindObjectsOfType<Platform> ().Count (p => p.transform.position.y == -2.5f));
		Assert.InRange (Game.Get<WorldGen> (".WorldGen").currentLevel, 15, 17);

		List<GameObject> children = Object.FindObjectsOfType<Arrangement> ().SelectMany (Children).ToList ();
		// Children without a SpriteRenderer count as locators, and each must be inactive once its
		// row is built.
		List<GameObject> locators = children.Where (c => c.GetComponent<SpriteRenderer> () == null).ToList ();
		Assert.All (locators, l => Assert.False (l.activeSelf));
		int Locators (string kind) => locators.Count (l => l.name.StartsWith (kind));
		// Each Standard or PassThru locator accounts for exactly one platform child.
		Assert.Equal (Locators ("Standard") + Locators ("PassThru"), children.Count (c => c.GetComponent<Platform> () != null));
		// Bonuses fill from one up to half of their locators, for example 1 to 3 of 6.
		Assert.InRange (children.Count (c => c.GetComponent<Bonus> () != null), 1, Locators ("Bonus") / 2);
		// Hazards fill more than half but not all of their locators, for example 4 or 5 of 6.
		Assert.InRange (children.Count (c => c.GetComponent<Hazard> () != null), Locators ("Hazard") / 2 + 1, Locators ("Hazard") - 1);
	}

	[Fact]
	public void TheRisingCameraBuildsRowsAheadRemovesTheOldestAndLeapfrogsTheBackgrounds () {
		Game.Main (clear: false);
		WorldGen world = Game.Get<WorldGen> (".WorldGen");
		Transform camera = world.cameraObj.transform;
		Arrangement[] before = Object.FindObjectsOfType<Arrangement> ();
		float level = world.currentLevel;

		camera.position = new Vector3 (0, 11);
		Program.Step ("- 1");
		Assert.Equal (level + 2, world.currentLevel);
		// A destroyed Unity object compares as false, so the oldest row is gone while the row
		// count stays the same.
		Assert.False (before[0]);
		Assert.Equal (before.Length, Object.FindObjectsOfType<Arrangement> ().Length);
		// The backgrounds leapfrog: they sit at [20, 10] after the first rise, and after the
		// second the one at 10 jumps to 30.
		Assert.Equal (new[] { 20f, 10f }, world.backgrounds.Select (b => b.transform.position.y));

		camera.position = new Vector3 (0, 21);
		Program.Step ("- 1");
		Assert.Equal (new[] { 20f, 30f }, world.backgrounds.Select (b => b.transform.position.y));
	}

	[Fact]
	public void DifficultyFollowsTheRowAndFallsBackToEasy () {
		Game.Main (clear: false);
		WorldGen world = Game.Get<WorldGen> (".WorldGen");
		// Row 60 is still Easy while 61 is already Medium, so each bound excludes its lower value.
		foreach ((float row, Info.Type type) in new[] { (60f, Info.Type.Easy), (61f, Info.Type.Medium),
				(121f, Info.Type.Hard), (181f, Info.Type.Brutal), (281f, Info.Type.Impossible) }) {
			world.currentLevel = row;
			Assert.Equal (type, world.GetCurrentLevel ());
		}

		world.currentLevel = 61;
		world.cameraObj.transform.position = new Vector3 (0, 80);
		Program.Step ("- 1");
		Assert.Equal ("Medium", Object.FindObjectsOfType<Arrangement> ().Last ().name);

		// With only Easy arrangements left, a row in the Brutal range still produces an Easy one.
		world.arrangements = world.arrangements.Where (a => a.type == Info.Type.Easy).ToArray ();
		world.currentLevel = 200;
		world.cameraObj.transform.position = new Vector3 (0, 290);
		Program.Step ("- 1");
		Assert.Equal ("Easy", Object.FindObjectsOfType<Arrangement> ().Last ().name);

		Game.Begin ("main");
		// With no arrangements at all, the test expects currentLevel to end at 9999.
		Game.Get<WorldGen> (".WorldGen").arrangements = new Info[0];
		Program.Step ("- 1");
		Assert.Equal (9999, Game.Get<WorldGen> (".WorldGen").currentLevel);
	}
}
