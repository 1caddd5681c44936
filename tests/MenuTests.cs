/*
 * Drives the main menu and its windows through clicks, typed text and key presses, and checks what
 * they draw and store. It covers the registration window and its code checks, level selection,
 * settings kept in PlayerPrefs across a Restart, the credits and quitting. The registration window
 * is open when the menu first shows, so tests that need the menu itself call CloseRegistration
 * first. GermanMenuTests runs the same start under a German locale and checks the translated
 * texts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Types name and code into the registration window's fields and presses "Enter.".
	static void EnterCode (string name, string code) {
		Click ("Enter Code");
		// The two fields in draw order: the name first, then the code.
		GUIRecord[] fields = GUI.drawn.Where (r => r.kind == "TextField").ToArray ();
		// A click 5 pixels inside a field gives it the keyboard focus for the typing that follows.
		Engine.Click (fields[0].rect.x + 5, fields[0].rect.y + 5);
		Engine.Type (name);
		Engine.Click (fields[1].rect.x + 5, fields[1].rect.y + 5);
		Engine.Type (code);
		Click ("Enter.");
	}

	static bool NotValidShown () {
		// The label goes on after this sentence, so only its start is matched.
		return GUI.drawn.Any (r => r.kind == "Label" && r.text != null && r.text.StartsWith ("Sorry, the registration info you entered was not valid."));
	}

	[Fact]
	public void EnterCodeAnswersNotValidForAnInvalidCode () {
		// Ten hex characters, so the form is right, but the code does not match the name.
		EnterCode ("Test Player", "0a1b2c3d4e");
		Assert.True (NotValidShown ());
		Assert.False (RegistrationManager.IsRegisteredA ());
		Click ("OK");
		Assert.Null (Drawn ("Enter Code"));
		// OK closes the window and leaves the Register! button in the menu.
		Assert.NotNull (Drawn ("Register!"));
	}

	[Fact]
	public void RegisterInGameReachesThePurchaseWhichAnswersNotPaid () {
		Click ("Register\nin-game");
		Engine.Wait (0.2f);
		Assert.False (RegistrationManager.IsRegisteredA ());
		// The frames before the purchase show the cursor; after it the game hides it again.
		Assert.False (Screen.showCursor);
		Assert.False (Engine.quitting);
		Assert.True (Screen.fullScreen);
		// No code is saved by the failed purchase.
		Assert.Equal ("", PlayerPrefs.GetString ("code", ""));
		Assert.NotNull (Drawn ("Register!"));
		Assert.Null (Drawn ("Enter Code"));
	}

	[Fact]
	public void RegisterViaWwwOpensTheStoreAndQuits () {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		// The store link is written to the console, so output is captured here; the finally
		// restores it even when the click throws.
		Console.SetOut (output);
		try {
			Click ("Register\nvia WWW");
		} finally {
			Console.SetOut (console);
		}
		Assert.Contains ("Open URL: http://store.kagi.com/cgi-bin/store.cgi?", output.ToString ());
		// The default locale gives English on the store page.
		Assert.Contains ("lang=en", output.ToString ());
		Assert.True (Engine.quitting);
	}

	[Fact]
	public void ChooseLevelOpensOnlyReachedLevelsAndLoadsTheScene () {
		CloseRegistration ();
		Click ("Choose Level");
		Assert.False (Drawn ("Go to level 0").disabled);
		// On a fresh start only level 0 is reached.
		Assert.True (Drawn ("Go to level 1").disabled);
		// One page shows seven levels, 0 to 6.
		Assert.Equal (Enumerable.Range (0, 7).Select (i => "Go to level " + i), GUI.drawn.Where (r => r.text != null && r.text.StartsWith ("Go to level")).Select (r => r.text));
		Click ("Go to level 0");
		// Level 0 is scene 1, the scene after the menu.
		Assert.Equal (1, Application.loadedLevel);
		Assert.Null (Drawn ("Go to level 0"));
	}

	[Fact]
	public void SettingsAreSavedAndAppliedAtTheNextStart () {
		// On the first run the stand-in's 256 MB from a non-Intel vendor give the best quality.
		Assert.Equal (QualityLevel.Fantastic, QualitySettings.currentLevel);
		CloseRegistration ();
		Click ("Settings");
		Assert.Equal ("on", Drawn ("Fantastic Quality").state);
		GUIRecord slider = GUI.drawn.Single (r => r.kind == "HorizontalSlider");
		// A click a quarter along the slider sets the volume to 0.25.
		Engine.Click (slider.rect.x + slider.rect.width / 4, slider.rect.y + 5);
		Click ("Toggle windowed mode");
		Click ("Toggle music");
		Click ("Fast Quality");
		Click ("1280x800");
		// The resolution is applied at once, not only after a restart.
		Assert.Equal (1280, Screen.width);
		Assert.Equal ("on", Drawn ("Fast Quality").state);
		Assert.Equal ("off", Drawn ("Fantastic Quality").state);
		Click ("Return to Main Menu");
		// The restarted game reads every setting back from the saved preferences.
		Restart ();
		Assert.Equal (0.25f, AudioListener.volume, 2);
		Assert.False (Screen.fullScreen);
		Assert.False (gm.musicEnable);
		Assert.Equal (QualityLevel.Fast, QualitySettings.currentLevel);
		Assert.Equal (new[] { 1280, 800 }, new[] { Screen.width, Screen.height });
	}

	[Fact]
	public void CreditsCloseAfterReleasePressRelease () {
		CloseRegistration ();
		Click ("Credits");
		Assert.NotNull (Drawn ("guiCreditsScreen"));
		Assert.Null (Drawn ("Start Game"));
		Engine.Wait (1);
		// Waiting alone does not close the credits.
		Assert.NotNull (Drawn ("guiCreditsScreen"));
		Engine.Click (10, 10);
		Engine.Frame ();
		// A click closes them by the next frame and brings the menu back.
		Assert.Null (Drawn ("guiCreditsScreen"));
		Assert.NotNull (Drawn ("Start Game"));
	}

	[Fact]
	public void QuitEndsTheProgramWithTheSettingsSaved () {
		CloseRegistration ();
		Click ("Settings");
		Click ("Toggle music");
		Click ("Return to Main Menu");
		Click ("Quit Somersault");
		Assert.True (Engine.quitting);
		// Rereading the saved preferences shows that quitting wrote them out.
		PlayerPrefs.Load ();
		// The default of 1 would be read if nothing had been saved.
		Assert.Equal (0, PlayerPrefs.GetInt ("musicEnable", 1));
	}

	[Fact]
	public void MalformedCodesAreAnsweredNotValidAndNeverRegister () {
		// Not hex, and ten characters with the white space that pasting leaves.
		foreach (string code in new[] { "ghijklmnop", " 012345678" }) {
			EnterCode ("Test Player", code);
			Assert.True (NotValidShown (), code);
			Assert.False (RegistrationManager.IsRegisteredA ());
			Click ("OK");
			// Register! reopens the window for the next code.
			Click ("Register!");
		}
		// The saved code must not stop the next start from showing the registration window.
		Restart ();
		Assert.NotNull (Drawn ("Enter Code"));
	}

	[Fact]
	public void CodesOfTheWrongLengthAreIgnored () {
		RegistrationManager.EnterCode ("Test Player", "0123456789");
		// A well-formed code sets codea and codeb; the lengths 0, 9, 11 and 12 below leave both
		// unchanged.
		int a = RegistrationManager.codea, b = RegistrationManager.codeb;
		foreach (string code in new[] { "", "012345678", "0123456789a", "a1b2c3d4e5f6" }) {
			RegistrationManager.EnterCode ("Another Player", code);
			Assert.Equal (new[] { a, b }, new[] { RegistrationManager.codea, RegistrationManager.codeb });
			Assert.False (RegistrationManager.IsRegisteredA ());
		}
	}

	[Fact]
	public void NonMatchingCodesAndShortNamesAreNotRegistered () {
		// Names of none, one and two characters and a full name, each with codes that do not match
		// it.
		foreach (string name in new[] { "", "A", "AB", "Test Player" })
			foreach (string code in new[] { "0000000000", "ffffffffff", "13579bdf02" }) {
				RegistrationManager.EnterCode (name, code);
				Assert.False (RegistrationManager.IsRegisteredA (), name + " " + code);
			}
	}

	[Fact]
	public void LevelSelectGate () {
		// Every level counts as reached.
		PlayerPrefs.SetInt ("unlocked", Scene.levelCount);
		Restart ();
		CloseRegistration ();
		Click ("Choose Level");
		Assert.True (Drawn ("Previous").disabled);
		Assert.False (Drawn ("Next").disabled);
		for (int i = 0; i < 7; i++)
			Assert.Equal (i >= 4, Drawn ("Go to level " + i).disabled);
		// The disabled button does nothing: the menu scene is still loaded at the end.
		Click ("Go to level 4");
		Click ("Next");
		// A page shift under way blocks both buttons.
		Assert.True (Drawn ("Next").disabled && Drawn ("Previous").disabled);
		Engine.Wait (0.2f);
		Assert.False (Drawn ("Previous").disabled || Drawn ("Next").disabled);
		// The second page starts at level 7.
		Assert.True (Drawn ("Go to level 7").disabled);
		Click ("Next");
		Engine.Wait (0.2f);
		Assert.True (Drawn ("Next").disabled);
		// The third page, levels 14 to 20, is the last one, so Next stays disabled.
		Assert.Equal (Enumerable.Range (14, 7).Select (i => "Go to level " + i), GUI.drawn.Where (r => r.text != null && r.text.StartsWith ("Go to level")).Select (r => r.text));
		Click ("Previous");
		Engine.Wait (0.2f);
		Assert.NotNull (Drawn ("Go to level 7"));
		Assert.Equal (0, Application.loadedLevel);
	}
}

public class GermanMenuTests : GameTest
{
	/// <summary>
	/// The base runs the game under this locale.
	/// </summary>
	public GermanMenuTests () : base ("de_DE.UTF-8") {}

	[Fact]
	public void GermanMenusAndBubble () {
		Assert.NotNull (Drawn ("Code eingeben"));
		Engine.Wait (5.1f);
		Click ("Sp\u00e4ter");
		foreach (string item in new[] { "Spiel starten", "Bestenliste", "Levelauswahl", "Einstellungen", "Somersault Beenden", "Registrieren!" })
			Assert.NotNull (Drawn (item));
		Click ("Spiel starten");
		Engine.Wait (0.1f);
		// The opening bubble of the first level is drawn in German too.
		Assert.NotNull (Drawn ("Los geht's!"));
	}
}
