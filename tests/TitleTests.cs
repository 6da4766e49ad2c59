/*
 * Steps the title scene with key strings and checks the returned scene name: the first launch
 * routes through help, and later launches go straight to main.
 */
using Xunit;

public class TitleTests {

	[Fact]
	public void FirstRunShowsHelpOnceThenKeysLeadToMainOrHelp () {
		Game.Begin ("title");
		Assert.Equal ("help", Program.Step ("Space 1"));
		Assert.Equal ("help", Program.Step ("- 1"));
		Assert.StartsWith ("main", Program.Step ("Space 1"));

		// With preferences kept, pressing D reaches main directly.
		Game.Begin ("title", keepPrefs: true);
		Assert.StartsWith ("main", Program.Step ("D 1"));

		Game.Begin ("title", keepPrefs: true);
		Assert.Equal ("help", Program.Step ("H 1"));
		Program.Step ("- 1");
		Assert.Equal ("help", Program.Step ("H 1"));
		Program.Step ("- 1");
		Assert.StartsWith ("main", Program.Step ("Space 1"));
	}
}
