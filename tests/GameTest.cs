using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the stand-in's reset, with its own prefs file, in the host's first scene:
/// an unregistered copy, as every run is.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName ();

	protected GameTest () : this ("en_US.UTF-8") {}

	protected GameTest (string lang) {
		File.Delete (prefs);
		Environment.SetEnvironmentVariable ("PLAYER_PREFS", prefs);
		Environment.SetEnvironmentVariable ("LANG", lang);
		Engine.Reset ();
		Scene.Start ();
		Engine.Frame ();
	}

	public void Dispose () {
		File.Delete (prefs);
	}

	protected static GameManager gm { get { return GameManager.singleton; } }

	protected static Ball ball { get { return gm.ball ? gm.ball.GetComponent<Ball> () : null; } }

	// What the last frame drew first with this text (or tooltip; the tooltip's own label at the
	// mouse comes after the control), else null.
	protected static GUIRecord Drawn (string text) {
		return GUI.drawn.FirstOrDefault (r => r.text == text);
	}

	protected static string[] Texts (string kind) {
		return GUI.drawn.Where (r => r.kind == kind).Select (r => r.text).ToArray ();
	}

	// Clicks the middle of what the last frame drew with this text.
	protected static void Click (string text) {
		GUIRecord r = Drawn (text);
		Assert.True (r != null, "not on screen: " + text);
		Engine.Click (r.rect.x + r.rect.width / 2, r.rect.y + r.rect.height / 2);
	}

	// Ends the run with the prefs written and starts again from the same prefs file.
	protected static void Restart () {
		PlayerPrefs.Save ();
		Engine.Reset ();
		Scene.Start ();
		Engine.Frame ();
	}

	// Waits out the registration window's countdown and closes it.
	protected static void CloseRegistration () {
		Engine.Wait (5.1f);
		Click ("Not Yet");
	}

	protected static void StartGame () {
		CloseRegistration ();
		Click ("Start Game");
		Engine.Wait (0.1f);
	}
}
