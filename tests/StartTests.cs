/*
 * Advances simulated time on the start screen, checking that the "Not Yet" button counts down
 * while disabled, becomes clickable, and that clicking it skips "Enter Code" and shows the main
 * menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void RegistrationWindowCountsDownThenTheMainMenuShows () {
		GUIRecord notYet = GUI.drawn.Single (r => r.text != null && r.text.StartsWith ("Not Yet"));
		Assert.Equal ("Not Yet\n5", notYet.text);
		Assert.True (notYet.disabled);
		Engine.Wait (2.1f);
		// 5 minus 2.1 elapsed seconds leaves 2.9, shown as 2.
		Assert.Equal ("Not Yet\n2", GUI.drawn.Single (r => r.text != null && r.text.StartsWith ("Not Yet")).text);
		// Elapsed time reaches 5.1 seconds, past the full count of 5.
		Engine.Wait (3);
		Assert.False (Drawn ("Not Yet").disabled);
		Click ("Not Yet");
		Assert.Null (Drawn ("Enter Code"));
		foreach (string item in new[] { "Start Game", "High Scores", "Choose Level", "Settings", "Quit Somersault", "Credits", "v1.0", "Register!" })
			Assert.NotNull (Drawn (item));
	}
}
