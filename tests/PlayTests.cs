using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	static Transform Paddle { get { return GameObject.Find ("Paddle").transform; } }
	static JumpPad Pad { get { return (JumpPad)Object.FindObjectOfType (typeof(JumpPad)); } }
	static Rigidbody Body { get { return gm.ball.rigidbody; } }
	static Vector3 BallPos { get { return gm.ball.transform.position; } }
	static Camera Cam { get { return Camera.main; } }

	static string Hud (string name) {
		return GameObject.Find (name).GetComponent<GUIText> ().text;
	}

	static float[] EnergyAlphas () {
		return Object.FindObjectsOfType (typeof(GUITexture)).Cast<GUITexture> ().Where (t => t.gameObject.name.StartsWith ("Energy")).Select (t => t.color.a).ToArray ();
	}

	// Drags the mouse from where one point of the z = 0 plane shows on screen to where another does.
	static void DragWorld (Vector3 from, Vector3 to) {
		Vector3 a = Cam.WorldToViewportPoint (from), b = Cam.WorldToViewportPoint (to);
		Engine.Drag (a.x * Screen.width, (1 - a.y) * Screen.height, b.x * Screen.width, (1 - b.y) * Screen.height);
	}

	// Starts a game and draws a flat paddle 2 units below the spawn point, which keeps the ball
	// bouncing above the level's objects.
	static void Hold () {
		StartGame ();
		DragWorld (new Vector3 (0, -2, 0), new Vector3 (-3, -2, 0));
	}

	// Runs frames until the pad has kicked the ball that many times; the velocity is then one
	// fixed step of gravity past the kick.
	static Vector3 KickVelocity (int kicks) {
		for (int i = 0; i < 200 && Pad.jumpCount < kicks; i++)
			Engine.Frame ();
		Assert.Equal (kicks, Pad.jumpCount);
		return Body.velocity - Physics.gravity * Engine.fixedTime;
	}

	[Fact]
	public void StartGameSpawnsTheBallThatSaysLetsGoZoomsOutAndShowsTheHud () {
		CloseRegistration ();
		Click ("Start Game");
		Vector3 spawn = GameObject.Find ("SpawnPosition").transform.position;
		Assert.Equal (spawn, gm.ball.transform.position);
		Assert.Equal (spawn.z - 10, Cam.transform.position.z, 3);
		Assert.NotNull (Drawn ("Let's Go!"));
		// A paddle keeps the ball bouncing clear of the cutscene, which moves the camera too.
		DragWorld (new Vector3 (0, -2, 0), new Vector3 (-3, -2, 0));
		Engine.Wait (7);
		Assert.Equal (spawn.z - 25, Cam.transform.position.z, 3);
		Assert.Equal ("0:07", Hud ("Timer"));
		Assert.Equal ("0000", Hud ("CoinCount"));
		Assert.Equal (new[] { 0.5f, 0.5f, 0.5f, 0.5f }, EnergyAlphas ());
	}

	[Fact]
	public void ADragPlacesTurnsAndSizesThePaddle () {
		StartGame ();
		Assert.True ((Paddle.position - BallPos).magnitude > 100);
		DragWorld (new Vector3 (1, -3, 0), new Vector3 (4, 1, 0));
		Assert.Equal (1, Paddle.position.x, 2);
		Assert.Equal (-3, Paddle.position.y, 2);
		Assert.Equal (0, Paddle.position.z, 2);
		Assert.Equal (5, Paddle.localScale.x, 2);
		// It points from the drag's end to its start, (-3, -4).
		Assert.Equal (180 + 53.13f, Paddle.eulerAngles.z, 1);
	}

	[Fact]
	public void ThePaddleKicksTheBallAlongItsUpAxisWithASound () {
		Hold ();
		Assert.False (Pad.audio.isPlaying);
		Vector3 v = KickVelocity (1);
		// The drawn paddle is 3 long: 10 * (0.4 + 0.6 * 0.3^3).
		Assert.Equal (4.162f, Vector3.Dot (v, Pad.transform.up), 3);
		Assert.Equal (0, Vector3.Dot (v, Pad.transform.right), 3);
		Assert.True (Pad.audio.isPlaying);
	}

	[Fact]
	public void TheStickyPaddleHoldsTheBallUntilTheNextBall () {
		Hold ();
		// A spare life, so that a next ball comes.
		gm.StartCoroutine (gm.CollectPickup (PickupType.Live));
		gm.StartCoroutine (gm.CollectPickup (PickupType.Stick));
		Engine.Frame ();
		Transform sticky = GameObject.Find ("StickyPaddle").transform;
		DragWorld (BallPos + new Vector3 (1, -3, 0), BallPos + new Vector3 (-3, -3, 0));
		Assert.True ((Paddle.position - BallPos).magnitude > 1000);
		Engine.Wait (2);
		Assert.Equal (sticky.position.y + 0.5f, BallPos.y, 1);
		Assert.InRange (Body.velocity.y, -0.3f, 0);
		gm.KillBall ();
		Engine.Wait (2.2f);
		Assert.False (gm.stickyPaddle);
		Vector3 press = BallPos + new Vector3 (1, -3, 0);
		DragWorld (press, press - new Vector3 (4, 0, 0));
		Assert.Equal (press.y, Paddle.position.y, 2);
		Assert.True (GameObject.Find ("StickyPaddle").transform.position.y > 1000);
	}

	[Fact]
	public void TheCameraListenerAndCursorFollow () {
		StartGame ();
		Engine.Wait (2.6f);
		BallFollow follow = Cam.GetComponent<BallFollow> ();
		Vector3 pos = BallPos;
		// Above the falling ball by twice its lead.
		Assert.True (follow.turnVelo > 0.5f);
		Assert.Equal (pos.y + 2 * follow.turnVelo, Cam.transform.position.y, 1);
		Assert.Equal (0.2f + 0.1f * follow.turnVelo, Cam.GetComponent<MotionBlur> ().blurAmount, 3);
		Assert.Equal (pos, GameObject.Find ("Listener").transform.position);
		// A ball carried to the right border has the camera 10 units inside it.
		gm.ball.transform.position = new Vector3 (60, pos.y, 0);
		Engine.Click (256, 192);
		Assert.Equal (50, Cam.transform.position.x, 2);
		Assert.Equal (new Vector3 (0.25f, 0.75f, 0), GameObject.Find ("Cursor").transform.position);
		// An easing camera stays there too.
		follow.allowFreeYScroll = false;
		follow.interpolate = true;
		Engine.Wait (1);
		Assert.Equal (50, Cam.transform.position.x, 2);
	}

	[Fact]
	public void SpeechBubblesFollowTheBallFadeAndVanish () {
		Hold ();
		Bubble bubble = (Bubble)Object.FindObjectOfType (typeof(Bubble));
		Vector3 v = Cam.WorldToViewportPoint (BallPos);
		Assert.Equal (new Vector3 (v.x, v.y, 0), bubble.transform.position);
		// 2.74 s after the spawn, 0.26 s of its 3 s are left.
		Engine.Wait (2.5f);
		Assert.Equal (0.26f, bubble.guiTexture.color.a, 2);
		Engine.Wait (0.3f);
		Assert.Null (Drawn ("Let's Go!"));
		Assert.False (bubble);
		// GUI.drawn keeps no skin: GUI.skin is left as the last OnGUI, the newest bubble's, set it.
		ball.Say ("Touch the big crystal\nto open the gate\nof the same color.");
		Engine.Frame ();
		Assert.Equal ("bubbleSkinSmall", GUI.skin.name);
		ball.Say ("Hello Friend!");
		Engine.Frame ();
		Assert.Equal ("bubbleSkin", GUI.skin.name);
	}

	[Fact]
	public void TheHudShowsTimeCoinsEnergyAndFramesPerSecond () {
		Hold ();
		Engine.Wait (65);
		Assert.Equal ("1:05", Hud ("Timer"));
		gm.StartCoroutine (gm.CollectPickup (PickupType.Coin));
		gm.HurtBall ();
		Engine.Frame ();
		Assert.Equal ("0004", Hud ("CoinCount"));
		Assert.Equal (new[] { 0.5f, 0.5f, 0.5f, 0.1f }, EnergyAlphas ());
		Assert.Equal ("50.00", Hud ("FPS"));
	}

	[Fact]
	public void TheKickGrowsWithThePadWidthCubedAndSendsTheBallBackToItsSide () {
		StartGame ();
		DragWorld (new Vector3 (0, -2, 0), new Vector3 (-5, -2, 0));
		Assert.Equal (4.75f, Vector3.Dot (KickVelocity (1), Pad.transform.up), 2);
		// Drawn 11 long, clamped to 10.
		Vector3 above = BallPos + new Vector3 (0, 1.5f, 0);
		DragWorld (above, above - new Vector3 (11, 0, 0));
		Assert.Equal (-10, Vector3.Dot (KickVelocity (2), Pad.transform.up), 3);
	}

	[Fact]
	public void ThePadKicksOnlyOncePerMinPadIntervallAndHoldsTheBallMeanwhile () {
		Hold ();
		// The ball falls back onto the pad 0.85 s after its kick.
		Pad.minPadIntervall = 1;
		KickVelocity (1);
		Engine.Wait (0.9f);
		Assert.Equal (1, Pad.jumpCount);
		Assert.Equal (Paddle.position.y + 0.5f, BallPos.y, 1);
		Assert.InRange (Body.velocity.y, -0.3f, 0);
		Engine.Wait (0.2f);
		Assert.Equal (2, Pad.jumpCount);
		Assert.True (Body.velocity.y > 3);
	}

	[Fact]
	public void ThePaddleLengthIsClampedTo1To10AndItsAngleFollowsTheDrag () {
		StartGame ();
		DragWorld (new Vector3 (0, -3, 0), new Vector3 (0, -3.5f, 0));
		Assert.Equal (1, Paddle.localScale.x, 3);
		Assert.Equal (90, Paddle.eulerAngles.z, 1);
		DragWorld (new Vector3 (-2, -3, 0), new Vector3 (10, -12, 0));
		Assert.Equal (10, Paddle.localScale.x, 3);
		Assert.Equal (180 - 36.87f, Paddle.eulerAngles.z, 1);
	}

	[Fact]
	public void TheTimerShowsGameTimeInSlowMotionAndWhilePaused () {
		StartGame ();
		Engine.Wait (1.5f);
		Assert.Equal ("0:01", Hud ("Timer"));
		// 1.6 s of game time: not 1.6 / 0.4 s in slow motion, nor 1.6 / 0 s paused.
		gm.StartCoroutine (gm.CollectPickup (PickupType.SlowMo));
		Engine.Frame ();
		Assert.Equal ("0:01", Hud ("Timer"));
		Engine.Key ("p");
		Engine.Frame ();
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("0:01", Hud ("Timer"));
	}

	[Fact]
	public void TheCameraLeadEasesAndTargetsTheSpeedLessMinTurnVeloWhenTheBallTurns () {
		StartGame ();
		BallFollow follow = Cam.GetComponent<BallFollow> ();
		// A camera that follows x only, so the ball's speed can turn negative.
		follow.allowFreeYScroll = false;
		Body.velocity = new Vector3 (25, 0, 0);
		Engine.Wait (0.5f);
		Assert.Equal (1, follow.turnVelo, 2);
		Body.velocity = new Vector3 (-25, Body.velocity.y, 0);
		Engine.Frame ();
		// Eased 2 units a second from 1 toward -25 + 20 = -5.
		Assert.Equal (0.96f, follow.turnVelo, 2);
		Engine.Wait (3.1f);
		Assert.Equal (-5, follow.turnVelo, 2);
	}
}
