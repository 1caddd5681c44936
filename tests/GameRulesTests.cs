/*
 * Drives whole games through Engine and checks the rules as the player sees them: pickups,
 * scoring, hazards, lives, level order, pausing, cutscenes and the high-score table. Each test
 * starts from GameTest's state, moves the ball with Place or hands it pickups with Pick, and
 * advances time with Engine.Wait or Engine.Frame. It then reads scores, physics settings and the
 * texts the GUI drew. Waits such as 2.1 seconds after a death and 3.3 after a finished level are
 * the times these tests allow the game's timers, so lengthening those timers breaks the tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameRulesTests : GameTest
{
	/// <summary>
	/// Runs the game's pickup coroutine for the type without any pickup object; callers assert its
	/// immediate effects right after the call, so those effects must come before the coroutine's
	/// first wait.
	/// </summary>
	static void Pick (PickupType type) {
		gm.StartCoroutine (gm.CollectPickup (type));
	}

	// Moves the ball clear of the level objects, or puts it at a point of the column below the
	// spawn point, at rest.
	static void Place (float x, float y, float z = 0) {
		gm.ball.transform.position = new Vector3 (x, y, z);
		// Zeroing the velocity keeps a falling ball from carrying its speed into the new spot.
		gm.ball.rigidbody.velocity = Vector3.zero;
	}

	// Brings the ball into the level's goal.
	static void Finish () {
		// The goal's height is read from the scene, so the helper finishes any level whose goal
		// lies in that column.
		Place (0, GameObject.Find ("Goal").transform.position.y);
		// A tenth of a second lets the goal react before the caller checks the finish message or
		// the score.
		Engine.Wait (0.1f);
	}

	static void GameOver () {
		// Play has stopped and the start button of the game-over screen is drawn.
		Assert.False (gm.isPlaying);
		Assert.NotNull (Drawn ("Start New Game"));
	}

	[Fact]
	public void TheFallingBallCollectsThePickupsBelowTheSpawnPoint () {
		StartGame ();
		// The ball falls freely through the column, collecting what lies on its way, until it is
		// below y -34.
		while (gm.ball.transform.position.y > -34)
			Engine.Frame ();
		foreach (string said in new[] { "1-UP!", "Max Energy Expanded", "See Ahead", "Some Pills make you larger", "MicroBall", "Jupiter Gravity!", "Low Gravity!", "Bullet Time!", "Sticky Paddle!" })
			Assert.NotNull (Drawn (said));
		// 3 coins, a BonBon and a SuperCoin of 10, at 4 points each in scene 0.
		Assert.Equal (56, gm.score);
		Assert.Equal (1, gm.numLives [0]);
		Assert.Equal (5, gm.startEnergy);
		Assert.Equal (5, gm.energy);
		Assert.Equal (0.4f, Time.timeScale);
		// Jupiter and low gravity stack as factors: -9.81 × 3 × 0.3 ≈ -8.83.
		Assert.Equal (-9.81f * 3 * 0.3f, Physics.gravity.y, 3);
		Assert.True (gm.stickyPaddle);
		// The level's total, counted at load: 3 coins, the BonBon, the SuperCoin's 10 and the
		// tutorial's 3.
		Finish ();
		// 14 taken against the 17 counted at load; the tutorial's 3 were not on the ball's path.
		Assert.NotNull (Drawn ("Yippieh!\n14 of 17\ncoins collected."));
	}

	[Fact]
	public void TheHazardHitsOncePerSafetyTimeThenTheBallDiesAndTheLevelReloadsWhileLivesRemain () {
		StartGame ();
		Place (50, 0);
		// The extra life makes the first death reload the level instead of ending the game.
		Pick (PickupType.Live);
		// Without gravity the ball stays on the hazard, which hits it at once and again each
		// time the safety time has passed.
		Physics.gravity = Vector3.zero;
		float hazard = GameObject.Find ("Hazard").transform.position.y;
		Place (0, hazard + 0.9f);
		Engine.Wait (0.9f);
		// Within 0.9 seconds only the first touch has hit, leaving energy at 3; the hits over the
		// next 2.3 seconds use up the rest and kill the ball.
		Assert.Equal (3, gm.energy);
		Engine.Wait (2.3f);
		Assert.NotNull (Drawn ("Oh, No!!!"));
		// 2.1 seconds after the death the level has been reloaded with a new ball, and the extra
		// life is spent.
		Engine.Wait (2.1f);
		Assert.True (gm.ball);
		Assert.Equal (0, gm.numLives [0]);
		Place (0, hazard + 0.9f);
		// This death finds no lives left and ends the game.
		Engine.Wait (2.1f);
		GameOver ();
	}

	[Fact]
	public void FinishedLevelsLeadOnUntilTheNagScreenAtScene4 () {
		StartGame ();
		Place (50, 0);
		// 17 coins are the whole count of this level, which earns the perfect score.
		for (int i = 0; i < 17; i++)
			Pick (PickupType.Coin);
		// Raised gravity at the finish checks that the next level resets it.
		Pick (PickupType.HighGrav);
		Finish ();
		Assert.NotNull (Drawn ("Yippieh!\nPerfect Score!\n100 coins awarded!\n"));
		// The 100 bonus coins are scored like others at 4 points: 17 × 4 + 400 = 468.
		Assert.Equal (17 * 4 + 400, gm.score);
		Engine.Wait (3.3f);
		Assert.Equal (1, Application.loadedLevel);
		Assert.True (gm.ball);
		// The next level starts at normal gravity.
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
		Finish ();
		// The tutorial screen stands in scene 0 only.
		Assert.NotNull (Drawn ("Yippieh!\n0 of 14\ncoins collected."));
		for (int i = 0; i < 3; i++) {
			Engine.Wait (3.3f);
			Finish ();
		}
		Assert.Equal (4, Application.loadedLevel);
		// Past the usual 3.3 seconds the level stays at 4: the nag screen holds it until it is
		// answered.
		Engine.Wait (3.3f);
		Assert.Equal (4, Application.loadedLevel);
		Click ("Not yet.");
		GameOver ();
	}

	[Fact]
	public void ARankingScoreIsNamedSavedAndShownAfterARestart () {
		StartGame ();
		Place (50, 0);
		// One coin at 4 points, enough to rank in the table.
		Pick (PickupType.Coin);
		// With no extra life this death ends the game and asks for a name.
		gm.KillBall ();
		Engine.Wait (2.1f);
		// A single name field is drawn, still empty.
		Assert.Null (Assert.Single (Texts ("TextField")));
		Engine.Type ("Ann");
		Assert.Equal (new[] { "Ann" }, Texts ("TextField"));
		Engine.Key ("return");
		Restart ();
		CloseRegistration ();
		Click ("High Scores");
		string[] labels = Texts ("Label");
		// Each name label is followed by its score label, so the label after Ann holds 4.
		Assert.Equal ("4", labels [System.Array.IndexOf (labels, "Ann") + 1]);
	}

	[Fact]
	public void PauseStopsGameTimeUntilContinueAndAbortEndsTheBall () {
		StartGame ();
		Engine.Key ("escape");
		// The pause screen stops game time entirely.
		Assert.Equal (0, Time.timeScale);
		float time = Time.time;
		Vector3 position = gm.ball.transform.position;
		Engine.Wait (1);
		Assert.Equal (time, Time.time);
		// Neither the clock nor the ball moved during the second of waiting.
		Assert.Equal (position, gm.ball.transform.position);
		Click ("Continue");
		Assert.Equal (1, Time.timeScale);
		// The pause screen has closed, so its buttons are no longer drawn.
		Assert.Null (Drawn ("Abort"));
		// p opens the same pause screen as escape.
		Engine.Key ("p");
		Click ("Abort");
		Assert.NotNull (Drawn ("Aborted."));
		// An abort ends the game 2.1 seconds later, as a death without lives does.
		Engine.Wait (2.1f);
		GameOver ();
	}

	[Fact]
	public void LevelObjectsPushTheBallOpenTheWallAndScrollTheConveyor () {
		StartGame ();
		// Shared materials are read, so colour and offset changes made by the level scripts show
		// here.
		Material crystal = GameObject.Find ("ChrystalSwitch").GetComponent<Renderer> ().sharedMaterial;
		Material conveyor = GameObject.Find ("Fliessband").GetComponent<Renderer> ().sharedMaterial;
		// Above the switch and, off the tube's axis, the tube.
		Place (0, -33, 0.5f);
		Engine.Wait (1);
		// The switch has removed the wall within the first second.
		Assert.Null (GameObject.Find ("SwitchWall"));
		Engine.Wait (0.2f);
		Vector3 v = gm.ball.rigidbody.velocity;
		// The horizontal speed, rounded to one decimal, is 20.
		Assert.Equal (20, new Vector2 (v.x, v.z).magnitude, 1);
		Place (0, -44);
		Engine.Wait (0.8f);
		// The conveyor at y -44 has pushed the ball along x.
		Assert.True (gm.ball.rigidbody.velocity.x > 5);
		float offset = conveyor.GetTextureOffset ("_MainTex").x;
		Engine.Wait (1);
		// The texture offset falls by 0.1 each second and wraps into 0 to 1; from 0.05 it would
		// read 0.95.
		Assert.Equal (Mathf.Repeat (offset - 0.1f, 1), conveyor.GetTextureOffset ("_MainTex").x, 3);
		// The switch has faded from grey to white and to its colour.
		Assert.True (crystal.GetColor ("_Color").r > 0.95f);
		Assert.True (crystal.GetColor ("_ReflectColor").b > 0.95f);
	}

	// Past the zoom-out, drops the ball above a cutscene zone, which freezes it at its chat
	// position.
	static void EnterCutscene (float y, string chatPos) {
		StartGame ();
		Place (50, 0);
		Engine.Wait (6.6f);
		Place (0, y);
		Engine.Wait (1);
		// A kinematic body is held in place by the cutscene rather than by physics.
		Assert.True (gm.ball.rigidbody.isKinematic);
		Assert.Equal (GameObject.Find (chatPos).transform.position, gm.ball.transform.position);
	}

	[Fact]
	public void CrystalTalkHoldsTheBallForItsDialogueUntilReturnSkipsIt () {
		EnterCutscene (-53, "ChatPos");
		Engine.Wait (4);
		// During the dialogue the camera moves in to z -15.
		Assert.Equal (-15, Camera.main.transform.position.z, 1);
		Assert.NotNull (Drawn ("Hello Friend!"));
		Engine.Wait (12);
		Assert.NotNull (Drawn ("I've been seeking\ncover in this\ncave."));
		// One press in slow motion, in a frame without a fixed step.
		Pick (PickupType.SlowMo);
		Engine.Frame ();
		Engine.Key ("return");
		// After the skipped dialogue the camera is back at z -25, and the ball is freed and moving
		// up.
		Engine.Wait (3.75f);
		Assert.Equal (-25, Camera.main.transform.position.z, 1);
		Assert.False (gm.ball.rigidbody.isKinematic);
		Assert.True (gm.ball.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void SpawnUFODarkensTheSkyAndSendsTheUFOThenReleasesTheBall () {
		EnterCutscene (-83, "UFOChatPos");
		Material sky = Camera.main.GetComponent<Skybox> ().material;
		Engine.Wait (1.1f);
		Assert.Equal (-10, Camera.main.transform.position.z, 1);
		Assert.NotNull (Drawn ("What a nice day!"));
		Engine.Wait (8);
		Assert.NotNull (Drawn ("Yes. but not for long!"));
		// The sky tint has reached 0.8 in blue before return is pressed.
		Assert.Equal (0.8f, sky.GetColor ("_Tint").b, 3);
		Engine.Key ("return");
		// Return skips to the darkened sky at once, without waiting for a fade.
		Assert.True (sky.GetColor ("_Tint").g < 0.5f && sky.GetColor ("_Tint").b < 0.1f);
		ufo saucer = (ufo)Object.FindObjectOfType (typeof(ufo));
		float x = saucer.transform.position.x;
		Engine.Wait (1);
		Assert.True (saucer.v > 10.5f);
		// The saucer has moved more than 10 units along x in one second.
		Assert.True (saucer.transform.position.x > x + 10);
		Engine.Wait (16);
		// 16 seconds later the cutscene has let the ball go, moving upward.
		Assert.False (gm.ball.rigidbody.isKinematic);
		Assert.True (gm.ball.rigidbody.velocity.y > 0);
	}

	[Fact]
	public void ATieRanksBelowTheEqualScoreAndTheTableShiftsDown () {
		// No game is started: the table and score are set directly and EndGame is called as at a
		// game's end.
		CloseRegistration ();
		for (int i = 0; i < 10; i++) {
			gm.scores [i].name = "P" + i;
			gm.scores [i].score = 100 - 10 * i;
		}
		gm.score = 90;
		// 90 ties P1 at index 1 and so ranks at index 2, below it.
		Assert.Equal (2, gm.GetRank ());
		gm.EndGame ();
		Assert.Equal (new[] { 100, 90, 90, 80, 70, 60, 50, 40, 30, 20 }, gm.scores.Select (e => e.score));
		// The new row has no name yet, and P9 has dropped off the end.
		Assert.Equal (new[] { "P0", "P1", "", "P2", "P3", "P4", "P5", "P6", "P7", "P8" }, gm.scores.Select (e => e.name));
		// A tie with the last row does not enter the table.
		gm.score = 20;
		Assert.Equal (-1, gm.GetRank ());
		gm.EndGame ();
		Engine.Frame ();
		Assert.Equal ("P8", gm.scores [9].name);
		// Without a rank no name field is drawn, only the last score.
		Assert.Empty (Texts ("TextField"));
		Assert.NotNull (Drawn ("Your Last Score:"));
	}

	[Fact]
	public void PickupsScoreByScenePayEnergyEvery100CoinsWithinCapsAndRestore () {
		StartGame ();
		// Finishing the first level moves to scene 1, where a coin is worth 5 points.
		Finish ();
		Engine.Wait (3.3f);
		Place (50, 0);
		// One hurt takes energy from 4 to 3.
		gm.HurtBall ();
		for (int i = 0; i < 99; i++)
			Pick (PickupType.Coin);
		// 99 × 5 = 495.
		Assert.Equal (99 * 5, gm.score);
		Assert.Equal (3, gm.energy);
		Pick (PickupType.Coin);
		// The 100th coin gives one energy and starts the coin count again at 0.
		Assert.Equal (4, gm.energy);
		Assert.Equal (0, gm.totalCoins);
		Pick (PickupType.Energy);
		// Energy stays capped at the start energy of 4.
		Assert.Equal (4, gm.energy);
		// A new maximum raises the start energy and fills energy up to it.
		Pick (PickupType.NewMaxEnergy);
		Assert.Equal (5, gm.startEnergy);
		Assert.Equal (5, gm.energy);
		Pick (PickupType.HighGrav);
		Pick (PickupType.Larger);
		Assert.Equal (-9.81f * 3, Physics.gravity.y, 3);
		Assert.Equal (2, gm.ball.transform.localScale.x);
		// High gravity is restored after about 9 seconds, while the size change lasts until about
		// 15.
		Engine.Wait (9.1f);
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
		Assert.NotNull (Drawn ("Normality restored."));
		Engine.Wait (6);
		Assert.Equal (1, gm.ball.transform.localScale.x);
		Pick (PickupType.LowGrav);
		Pick (PickupType.Smaller);
		Assert.Equal (-9.81f * 0.3f, Physics.gravity.y, 3);
		Assert.Equal (0.5f, gm.ball.transform.localScale.x);
		// Low gravity and the smaller size both last about 15 seconds.
		Engine.Wait (15.1f);
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
		Assert.Equal (1, gm.ball.transform.localScale.x);
		// Overlapping gravity pickups each undo only their own factor.
		Pick (PickupType.HighGrav);
		Engine.Wait (1);
		Pick (PickupType.LowGrav);
		Engine.Wait (15.1f);
		// High gravity is undone by dividing out 3 and low gravity by dividing out 0.3, so the
		// order of their ends leaves exactly -9.81.
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
	}

	[Fact]
	public void ADeathCostsALifeAndReplaysTheSameLevelUntilNoneRemain () {
		StartGame ();
		Place (50, 0);
		Pick (PickupType.Live);
		// Two extra lives, kept through the level change as 534 shows.
		Pick (PickupType.Live);
		Finish ();
		Engine.Wait (3.3f);
		Assert.Equal (2, gm.numLives [0]);
		Place (50, 0);
		Pick (PickupType.SlowMo);
		Pick (PickupType.HighGrav);
		// A death resets slow motion and gravity at once.
		gm.KillBall ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
		// Each of the two deaths with lives left reloads level 1 and counts one life down.
		for (int lives = 1; lives >= 0; lives--) {
			Engine.Wait (2.1f);
			Assert.Equal (1, Application.loadedLevel);
			Assert.Equal (lives, gm.numLives [0]);
			Assert.True (gm.isPlaying);
			gm.KillBall ();
		}
		// The third death finds none left and ends the game.
		Engine.Wait (2.1f);
		GameOver ();
	}

	[Fact]
	public void PauseKeysWorkOnlyInPlayAndResumeAtThePausedSpeed () {
		CloseRegistration ();
		// Escape in the main menu opens no pause screen and leaves time running.
		Engine.Key ("escape");
		Assert.Equal (1, Time.timeScale);
		Click ("Start Game");
		Engine.Wait (0.1f);
		Place (50, 0);
		Pick (PickupType.SlowMo);
		Engine.Key ("p");
		Engine.Key ("escape");
		Assert.Equal (0, Time.timeScale);
		Click ("Continue");
		// Continue restores the slow-motion speed of 0.4, not the normal 1.
		Assert.Equal (0.4f, Time.timeScale);
		Engine.Key ("p");
		Click ("Abort");
		// Abort resets the speed to normal.
		Assert.Equal (1, Time.timeScale);
		Engine.Wait (2.1f);
		Click ("Start New Game");
		// The last scene spawns no ball; escape there ends the game, and the same press leaves
		// the score screen for the main menu.
		Application.LoadLevel (Application.levelCount - 1);
		Engine.Wait (0.1f);
		Engine.Key ("escape");
		Assert.Equal (1, Time.timeScale);
		Assert.False (gm.isPlaying);
		Assert.NotNull (Drawn ("Start Game"));
	}

	[Fact]
	public void ReturnOnThePauseScreenResumesWithoutAborting () {
		StartGame ();
		Engine.Key ("escape");
		Engine.Key ("return");
		// One frame lets the GUI redraw without the pause screen.
		Engine.Frame ();
		Assert.Equal (1, Time.timeScale);
		Assert.Null (Drawn ("Continue"));
		Engine.Wait (0.5f);
		Assert.True (gm.ball);
		Assert.True (gm.isPlaying);
		Assert.Null (Drawn ("Aborted."));
	}

	[Fact]
	public void LowGravityOfTheNextBallOutlastsTheRestoreOfADeadBall () {
		StartGame ();
		Place (50, 0);
		Pick (PickupType.Live);
		// Low gravity taken by the ball that is about to die.
		Pick (PickupType.LowGrav);
		gm.KillBall ();
		Engine.Wait (2.2f);
		Place (50, 0);
		// Death reset gravity to normal; this factor belongs to the new ball only.
		Pick (PickupType.LowGrav);
		// Past the dead ball's 15 seconds, short of the new ball's.
		Engine.Wait (13.5f);
		// The dead ball's timer has run out without undoing the new ball's factor.
		Assert.Equal (-9.81f * 0.3f, Physics.gravity.y, 3);
		Engine.Wait (1.6f);
		// Together about 15.1 seconds after the second pickup, its own restore has acted.
		Assert.Equal (-9.81f, Physics.gravity.y, 3);
	}
}
