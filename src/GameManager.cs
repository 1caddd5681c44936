/*
 * Runs one play session of a ball game across scene loads. It tracks lives, energy, score and
 * coins, applies pickups, and draws the menu, pause, score, options, level-select and registration
 * screens with immediate-mode GUI. Awake sets the static singleton, keeps the object across loads,
 * restores saved settings and high scores, and starts OnLevelWasLoaded. After each load that
 * method counts the level's coins, plays the camera intro and spawns a ball while isPlaying.
 * KillBall reloads the current player's level or calls EndGame, FinishLevel advances or ends the
 * game, and EndGame places the score in the ten-slot table that OnGUI lets the player name and
 * then saves. Time.timeScale and Physics.gravity are global state that pickups change and
 * ResetEnvironment restores.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Indexed by curPlayer in SpawnBall, so it needs an entry for each player index in use (0, and
	/// 1 in two-player mode).
	/// </summary>
	public GameObject[] ballPrefab;
	/// <summary>
	/// The ball in play, replaced by SpawnBall and destroyed by KillBall and FinishLevel;
	/// CollectPickup and HurtBall act on it.
	/// </summary>
	public GameObject ball;
	public int startLives = 1;
	/// <summary>
	/// Lives per player, index 0 and 1. SpawnBall takes one when it spawns, so with startLives 1
	/// the first spawn leaves 0, and KillBall then ends the game; FinishLevel adds one back so the
	/// next level's spawn leaves the count unchanged.
	/// </summary>
	public int[] numLives = new int[2];
	/// <summary>
	/// Energy cap. OnLevelWasLoaded resets it to 4 plus one per level threshold passed, and the
	/// NewMaxEnergy pickup raises it until the next load.
	/// </summary>
	public int startEnergy = 3;
	/// <summary>
	/// Seconds after a hit during which HurtBall ignores further damage.
	/// </summary>
	public float damageSafetyTime = 1f;
	/// <summary>
	/// isPlaying is true from StartPlaying until EndGame; isLoaded is cleared by StartPlaying and
	/// set at the end of OnLevelWasLoaded.
	/// </summary>
	public bool isPlaying, isLoaded;	
	public int energy, score;
	public bool stickyPaddle;
	/// <summary>
	/// levelCoins is reset on each load and compared with numMaxCoins for the perfect bonus;
	/// totalCoins carries across levels and turns into one energy every 100 coins.
	/// </summary>
	public int levelCoins, totalCoins;
	public bool damageSafety;
	public float startTime;
	/// <summary>
	/// Index of the active player, 0 or 1, used for numLives, curLevel and ballPrefab.
	/// </summary>
	public int curPlayer;
	/// <summary>
	/// Selects the text in every switch and in MultiStr: 0 English, 1 German, 2 French; any other
	/// value makes those switches show nothing and MultiStr/MultiContent return null.
	/// </summary>
	public int language;
	public Texture guiWindow, guiScoreScreen, guiOptionsScreen, guiCreditsScreen;
	public GUISkin gui, guiscreen, guilsel, guinon;
	/// <summary>
	/// Index of the first level shown on the level-select page; ShiftLevels moves it.
	/// </summary>
	private int levelOffset = 0;
	public Texture guiNew, guiHigh, guiOptions, guiExit, guiSelect, guiPrev, guiNext, guiDone, guiLocked, guiPaused, guiNagEn, guiNagGe, guiNagFr, guiBlack;
	/// <summary>
	/// Spawned in place of each coin Pickup found after a load.
	/// </summary>
	public GameObject properCoin;
	private GameObject padMaker;
	/// <summary>
	/// Ten entries kept in descending score order by GetRank and EndGame's insertion; Awake loads
	/// them and the score screen saves them under the keys "names0".."names9" and
	/// "scores0".."scores9".
	/// </summary>
	public HighScoreEntry[] scores = new HighScoreEntry[10];
	/// <summary>
	/// Indexed by level number for textures but by page position (i - levelOffset) for placement,
	/// so placement reads only the first seven entries.
	/// </summary>
	public LevelButton[] levelButtons;
	public Font guiFont;
	/// <summary>
	/// Message shown by the random ball kill in Update.
	/// </summary>
	private string pirateString = "ARRRRGH! I've been caught by Ninjas!";
	public Texture cursor;
	public bool musicEnable = true;
	
	/// <summary>
	/// Counts spawns; CollectPickup compares it after a wait to tell whether the ball it affected
	/// is still the current one.
	/// </summary>
	private int spawnCount = 0;
	public GameObject endAnimation;
	/// <summary>
	/// Scene index each player reloads after losing a ball.
	/// </summary>
	private int[] curLevel = new int[2];
	private bool twoPlayers;
	/// <summary>
	/// Starts at -10 so Time.time - lastDamage exceeds damageSafetyTime at launch and the first hit
	/// counts.
	/// </summary>
	private float lastDamage = -10;
	/// <summary>
	/// Set in Awake; many methods read language through it instead of through this.
	/// </summary>
	public static GameManager singleton; 

	private bool options, levelchoose;
	/// <summary>
	/// Nonzero while the high-score panel is shown; EndGame and the High Scores button set it to 1.
	/// </summary>
	private int scoreScreen;
	private bool nagScreen;
	private bool pauseScreen;
	/// <summary>
	/// Counts 3 down to 0 through mouse up, down and up in OnGUI; the credits image shows while it
	/// is above 0.
	/// </summary>
	private int creditsScreen = 0;
	private Vector2 scrollPosition;
	
	/// <summary>
	/// Number of coins the level offers, counted after each load; FinishLevel's perfect bonus needs
	/// levelCoins to equal it.
	/// </summary>
	private int numMaxCoins;
	/// <summary>
	/// Scene index whose camera intro last ran. Starting at -1 makes the first load play it;
	/// reloading the same level after a death skips the intro and spawns the ball at once.
	/// </summary>
	private int curLevelLoaded = -1;
	/// <summary>
	/// Restores normal time and the default downward gravity, undoing SlowMo and the gravity
	/// pickups; called on quit, ball death and level end.
	/// </summary>
	public void ResetEnvironment () {
		Time.timeScale = 1.0f;
		Physics.gravity = new Vector3(0, -9.81f, 0);	
	}
	
	
	public void OnApplicationQuit () {
		ResetEnvironment ();
	}

	/// <summary>
	/// Runs after each scene load and is also started once from Awake so the first scene gets the
	/// same setup. It yields once before searching the scene for objects.
	/// </summary>
	public IEnumerator OnLevelWasLoaded () {
		yield return new WaitForSeconds (0.0f);
		// Blur is on in the menus and off while playing.
		if (Object.FindObjectOfType (typeof(BlurEffect)))
			((BlurEffect)Object.FindObjectOfType (typeof(BlurEffect))).enabled = !isPlaying;
		if (padMaker) padMaker.active = true;
		// Cap is 4, plus 1 from scene index 6 and another from 12; for example scene 13 gives 6.
		startEnergy = 4;
		stickyPaddle = false;
		// unlocked keeps the highest scene index ever loaded and is saved, so the level selector
		// stays open after a restart.
		if (Application.loadedLevel > unlocked) {
			unlocked = Application.loadedLevel;
			PlayerPrefs.SetInt ("unlocked", unlocked);
		}
		if (Application.loadedLevel >= 6 ) {
			startEnergy++;
		} 
		if (Application.loadedLevel >= 12 ) {
			startEnergy++;
		} 
		levelCoins = 0;

		// Only the singleton counts coins. Each coin Pickup is swapped for a properCoin and counts
		// one, each BonBon counts one, each SuperCoin counts its numPickups, and a TutorialScreen
		// adds three; e.g. 10 coins, 2 BonBons and one SuperCoin of 5 give 17.
		if (GameManager.singleton == this) {
			// Count coins
			numMaxCoins = 0;
			foreach (Pickup pu in Object.FindObjectsOfType (typeof(Pickup))) {
				if (pu.pickupType == PickupType.Coin) {
					Instantiate (properCoin, pu.transform.position, pu.transform.rotation);
					Destroy (pu.gameObject);
					numMaxCoins++;
				}
			}
			foreach (BonBon bb in Object.FindObjectsOfType (typeof(BonBon))) {
				
					numMaxCoins ++;
			}
			foreach (SuperCoin sc in Object.FindObjectsOfType (typeof(SuperCoin))) {
				
					numMaxCoins +=sc.numPickups;
			}			
			if (Object.FindObjectsOfType (typeof(TutorialScreen)).Length > 0)
				numMaxCoins+=3;
		}
		
		// Captured before the intro wait so the spawn decision reflects the state at load time.
		var doSpawnBall = isPlaying;
		if ((curLevelLoaded != Application.loadedLevel) && Camera.main.animation) {
			curLevelLoaded = Application.loadedLevel;
			// The animation is played when its wrap mode is Default or when in the menus; the wait
			// lasts the clip length either way.
			if (Camera.main.animation.wrapMode == WrapMode.Default || !isPlaying) {
				Camera.main.animation.Play ();
			}
			yield return new WaitForSeconds (Camera.main.animation.clip.length);
		}
		// The last scene index never gets a ball; on that scene the pause key in Update calls
		// EndGame instead of pausing.
		if (doSpawnBall && Application.loadedLevel < Application.levelCount-1)
			SpawnBall ();
		isLoaded = true;
		
	}
	
	/// <summary>
	/// Lowers the volume in 30 steps of 0.03 s, about 0.9 s in all, from 1.0 toward 1 - 0.7 × 29/30
	/// ≈ 0.32, then sets 0.3. Each step checks the source because it may be destroyed during the
	/// fade.
	/// </summary>
	public IEnumerator FadeVolume (AudioSource a) {
		for (int i = 0; i < 30; i++) {
			if (a)
				a.volume = 1.0f - 0.7f * (i / 30.0f);
			yield return new WaitForSeconds (0.03f);	
		}	
		if (a) 
			a.volume = 0.3f;
	}

	/// <summary>
	/// Ends the session. Sounds not on the main camera stop and the camera's sounds fade, the rank
	/// is computed, and the score screen and blur are turned on.
	/// </summary>
	public void EndGame () {
		var allSounds = Object.FindObjectsOfType (typeof(AudioSource));
		foreach (AudioSource a in allSounds) {
			if (a.transform != Camera.main.transform) {
				a.Stop ();
			} else {
				StartCoroutine (FadeVolume (a));
			}
		}
		
		rank = GetRank ();
		
		scoreScreen = 1;
		isPlaying = false;
		if (Object.FindObjectOfType (typeof(BlurEffect)))
			((BlurEffect)Object.FindObjectOfType (typeof(BlurEffect))).enabled = true;
		// Inserts the score by shifting the entries from slot 9 down to rank+1 one place lower,
		// dropping the old tenth. For rank 2, slots 2–8 move to 3–9 and slot 2 gets the score with
		// an empty name, which the score screen then asks for.
		if (rank != -1) {
			for (int i = 9; i > rank; i--) {
				scores[i].name = scores[i-1].name;
				scores[i].score = scores[i-1].score;
			}
			scores[rank].name = "";
			scores[rank].score = score;
		}
	}

	/// <summary>
	/// When doRegister is nonzero it counts frames with the system cursor shown: set to 1 by the
	/// button, it reaches 5 after four frames and then starts the in-game registration. Otherwise
	/// the system cursor is hidden because OnGUI draws its own.
	/// </summary>
	public void Update () {

		if (doRegister != 0) {
			if (doRegister == 5) {
				RegistrationManager.RegisterNow ();
				doRegister = 0;
			} else {
				Screen.showCursor = true;
				doRegister++;
			}
		} else {
			Screen.showCursor = false;
	    	// Recomputed every frame from the last hit time, so HurtBall's own assignment lasts
	    	// only until the next Update.
	    	damageSafety = Time.time - lastDamage <= damageSafetyTime;
	    	
		    if (Input.GetKeyDown ("escape") || Input.GetKeyDown ("p")) {
		    	if (isPlaying) {
		    		if (Application.loadedLevel < Application.levelCount-1) {
						windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 420, 300);
		    			pauseScreen = true;
		    			// The time scale is stored only when it is nonzero, so a second pause key
		    			// while paused cannot overwrite the saved value with 0.
		    			if (Time.timeScale > 0)
			    			pauseTimeScale = Time.timeScale;
		    			Time.timeScale = 0;
		    		} else
		    			EndGame ();
		    	}	    			
			}
			// While playing an unregistered game past scene 4, each frame has a 0.0002 chance
			// (about one frame in 5000) to kill the ball with pirateString.
			if (isPlaying && Random.value <= 0.0002f && (!RegistrationManager.IsRegisteredB()) && Application.loadedLevel > 4)
				StartCoroutine (KillBall (pirateString));
		}
	}

	/// <summary>
	/// Used when the camera has no intro animation. It hides the path display, plays the roll
	/// animation, waits 0.5 s, then over 300 fixed steps moves the camera's z from 10 to 25 units
	/// behind the spawn point along its forward axis. For example step 150 gives distance 17.5. x
	/// and y are left untouched.
	/// </summary>
	public IEnumerator ZoomOutCamera (Transform spawnPosition) {
		ShowPath showPath = (ShowPath)Object.FindObjectOfType (typeof(ShowPath));
		if (showPath) 
			showPath.enabled = false;
		GameObject.Find ("mainchar_ani").animation.Play("roll");
		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < 300; i++) {
			var distance = (10 + (i/300.0f) * 15);
			var zToBe = (spawnPosition.position - spawnPosition.forward * distance).z;
			var camPos = Camera.main.transform.position;
			camPos.z = zToBe;
			Camera.main.transform.position = camPos;
			yield return new WaitForFixedUpdate ();
			// The path display comes back part-way through the zoom, at step 120.
			if (i == 120 && showPath) 
				showPath.enabled = true;
		}
		// After the loop the camera is placed exactly at 25 units, the value the animated-camera
		// branch of SpawnBall uses.
		var finalZ = (spawnPosition.position - spawnPosition.forward * 25).z;
		var finalPos = Camera.main.transform.position;
		finalPos.z = finalZ;
		Camera.main.transform.position = finalPos;
		yield return null;
	}

	
	/// <summary>
	/// Uses up a life, advances spawnCount so pending pickup reversals skip the new ball, and
	/// creates the current player's ball at the object named SpawnPosition, turned half around.
	/// </summary>
	public void SpawnBall () {
		numLives [curPlayer]--;
		spawnCount++;
		var spawnPosition = GameObject.Find("SpawnPosition").transform;
		ball = (GameObject)Instantiate (ballPrefab [curPlayer], spawnPosition.position, spawnPosition.rotation);
		
		
	
		ball.transform.Rotate (0, 180, 0);
	
		
		if (!Camera.main.animation) {
			Camera.main.transform.position = spawnPosition.position
				- spawnPosition.forward * 10;
			StartCoroutine(ZoomOutCamera (spawnPosition));
		} else 
			Camera.main.transform.position = spawnPosition.position
				- spawnPosition.forward * 25;
		
		
		// Adds one energy up to the cap. StartPlaying sets energy to 1000, so the first spawn
		// clamps it to startEnergy; e.g. 1001 becomes 5 when the cap is 5.
		energy++;
		if (energy > startEnergy)
			energy = startEnergy;
		
		stickyPaddle = false;
		// Points the path display at the new ball when one exists in the scene.
		if (Object.FindObjectOfType (typeof(ShowPath)) != null) {
			((ShowPath)Object.FindObjectOfType (typeof(ShowPath))).follow = ball;
		}
		switch (GameManager.singleton.language) {
			case 0:
				ball.GetComponent<Ball>().Say ("Let's Go!");
				break;
			case 1:
				ball.GetComponent<Ball>().Say ("Los geht's!");
				break;
			case 2:
				ball.GetComponent<Ball>().Say ("Allez! On y va!");
				break;
		}
			
      	// The scene light named BallLight is moved onto the ball's center. If it casts shadows,
      	// every renderer in the ball stops casting them, since the light now sits inside those
      	// renderers.
      	var halo = GameObject.Find("BallLight");
        if (halo) {
       	 	halo.transform.parent = ball.transform;
        	halo.transform.localPosition = Vector3.zero;
        	if (halo.light.shadows != LightShadows.None) {
        		foreach (Renderer renderer in ball.GetComponentsInChildren(typeof(Renderer))) {
	        		renderer.castShadows = false;
    	    	}
  			}
		}
		startTime = Time.time;
	}
	
	/// <summary>
	/// Ends the current ball after showing the message. It restores the time scale saved in Awake
	/// and detaches the light so it is not destroyed with the ball. The ball is destroyed after
	/// 0.05 s, so the caller can still use it in the same frame.
	/// </summary>
	public IEnumerator KillBall (string message) {
		Time.timeScale = oldTimeScale;
		var halo = GameObject.Find(	"BallLight");
		if (halo)
			halo.transform.parent = null;
		ball.GetComponent<Ball>().Say (message, 2);
		ResetEnvironment ();
		Destroy (ball, 0.05f);
		curLevel [curPlayer] = Application.loadedLevel;

		// The turn passes to the other player only if that player has lives left. Lives were
		// already taken at spawn, so a count of 0 means no ball remains.
		if (twoPlayers) {
			if (numLives [(curPlayer + 1) % 2] > 0)
				curPlayer = (curPlayer + 1) % 2;
		}
		
		// After 2 s the active player's saved level reloads if that player has lives, else the
		// game ends; e.g. with player 0 at 0 lives and player 1 at 1, player 1's level reloads.
		yield return new WaitForSeconds (2);
		if (numLives [curPlayer] > 0)
			Application.LoadLevel (curLevel [curPlayer]);
		else {
			EndGame ();
		}
	}

	/// <summary>
	/// Picks the death message by language; a language outside 0–2 starts no kill.
	/// </summary>
	public void KillBall () {
		switch (GameManager.singleton.language) {
			case 0:
				StartCoroutine (KillBall ("Oh, No!!!"));
				break;
			case 1:
				StartCoroutine (KillBall ("Ohhh Nein!"));
				break;
			case 2:
				StartCoroutine (KillBall ("Oh noooon"));
				break;
		}
	}
	
	/// <summary>
	/// Takes one energy unless inside the safety window, and starts it by setting lastDamage. At 1
	/// energy a hit reaches 0 and starts KillBall, while Hurt still runs on the ball because its
	/// destroy is delayed.
	/// </summary>
	public void HurtBall () {
		if (!damageSafety) {
			lastDamage = Time.time;
			damageSafety = true;	
			energy--;
			if (energy <= 0)
				KillBall ();
			ball.GetComponent<Ball>().Hurt ();
		}
	}
	
	/// <summary>
	/// Ends a level: it restores gravity and time, attaches the end animation to the camera,
	/// praises the player, awards the perfect bonus and gives back the life the next spawn will
	/// take.
	/// </summary>
	public IEnumerator FinishLevel () {
		stickyPaddle = false;
		ResetEnvironment ();
		Time.timeScale = oldTimeScale;
		var screen = (GameObject)Instantiate(endAnimation);
		screen.transform.parent = Camera.main.transform;
		screen.transform.localPosition = Vector3.zero;
		screen.transform.localRotation = Quaternion.identity;

		if (ball) {
			// A level with no coins also counts as perfect, since 0 equals 0.
			if (levelCoins == numMaxCoins) {
				switch (GameManager.singleton.language) {
					case 0:
						ball.GetComponent<Ball>().Say ("Yippieh!\nPerfect Score!\n100 coins awarded!\n");
						break;
					case 1:
						ball.GetComponent<Ball>().Say ("Juchuuu!\nPerfekt!\n100 Ringe Extra!\n");
						break;
					case 2:
						ball.GetComponent<Ball>().Say ("Youpie!\nScore parfait !\nTu as reçu 100 Médailles!\n");
						break;
				}
				// Perfect bonus equals 100 coins of this level: each coin is worth 5 + scene - 1
				// points, so scene 3 gives 7 per coin and 700 here.
				score += 100*(5 + Application.loadedLevel - 1);
			} else {
				switch (GameManager.singleton.language) {
					case 0:
						ball.GetComponent<Ball>().Say ("Yippieh!\n" + levelCoins + " of " + numMaxCoins + "\ncoins collected.");
						break;
					case 1:
						ball.GetComponent<Ball>().Say ("Juchuuu!\n" + levelCoins + " von " + numMaxCoins + "\nRingen eingesammelt!");
						break;
					case 2:
						ball.GetComponent<Ball>().Say ("Youpie,\n" + levelCoins + " sur " + numMaxCoins + "\n médailles collectionnées.");
						break;
				}
			}
			yield return new WaitForSeconds (0.1f);
			Destroy (ball);
		}
		numLives [curPlayer]+=1;
		yield return new WaitForSeconds (3);
		// Loads the next scene unless this is the last one, or the game is unregistered and past
		// scene 3. In those cases the nag screen is set for unregistered games and the game ends.
		if (Application.loadedLevel < Application.levelCount - 1 && (RegistrationManager.IsRegisteredA () || Application.loadedLevel < 4)) {
			Application.LoadLevel (Application.loadedLevel + 1);
		} else {
			if (!RegistrationManager.IsRegisteredA ())
				nagScreen = true;
			EndGame ();
		}
	}


	public IEnumerator CollectPickup (PickupType pickupType) { 
		// The spawn number is captured before any wait; the gravity and size pickups compare it
		// after waiting so an effect on a dead ball is not undone on the next ball.
		var spawn = spawnCount;
		switch (pickupType) {
			// Adds a life for the current player with no upper limit.
			case PickupType.Live:
				numLives [curPlayer]++;
				ball.GetComponent<Ball>().Say ("1-UP!");
				break;
			// Adds one energy, clamped to startEnergy.
			case PickupType.Energy:
				energy++;
				if (energy > startEnergy)
					energy = startEnergy;
				ball.GetComponent<Ball>().Say ("1-UP!");
				break;
			case PickupType.SlowMo:
				ball.GetComponent<Ball>().Say ("Bullet Time!");
				// Slows time to 0.4 of the normal scale, for example 1.0 to 0.4. This pickup sets
				// no timer; KillBall, FinishLevel or Abort restore oldTimeScale.
				Time.timeScale = oldTimeScale * 0.4f;
				break;
			case PickupType.LowGrav:
				ball.GetComponent<Ball>().Say ("Low Gravity!");
				Vector3 oldGrav = Physics.gravity;
				// Gravity drops to 0.3 of its current value for 15 s; -9.81 becomes -2.943, and
				// dividing by 0.3 afterwards gives back -9.81.
				Physics.gravity = oldGrav * 0.3f;
				// As with HighGrav, only this pickup's factor is undone, so an overlapping gravity
				// pickup keeps its own, and only while the same ball lives.
				yield return new WaitForSeconds (15);
				if (spawn == spawnCount && ball)
					Physics.gravity /= 0.3f;
				break;
			case PickupType.HighGrav:
				ball.GetComponent<Ball>().Say ("Jupiter Gravity!");
				oldGrav = Physics.gravity;
				// Gravity triples for 9 s; -9.81 becomes -29.43.
				Physics.gravity = oldGrav * 3;
				yield return new WaitForSeconds (9);
				// ResetEnvironment on death or at the level's end has already restored gravity, so
				// the restore and message are skipped once the ball is gone or a new one spawned.
				if (spawn == spawnCount && ball) {
					Physics.gravity /= 3;
					switch (GameManager.singleton.language) {
						case 0:
							ball.GetComponent<Ball>().Say ("Normality restored.");
							break;
						case 1:
							ball.GetComponent<Ball>().Say ("Normalität wiederhergestellt.");
							break;
						case 2:
							ball.GetComponent<Ball>().Say ("La normaité est restaurée.");
							break;
					}
				}
				break;	
			case PickupType.Stick:
				switch (GameManager.singleton.language) {
					case 0:
						ball.GetComponent<Ball>().Say ("Sticky Paddle!");
						break;
					case 1:
						ball.GetComponent<Ball>().Say ("Klebepaddel!");
						break;
					case 2:
						ball.GetComponent<Ball>().Say ("Planche Collante!");
						break;
				}
				// Stays on until the next load, spawn or level end clears it.
				stickyPaddle = true;
				break;
			case PickupType.Larger:
				ball.GetComponent<Ball>().Say ("Some Pills make you larger");
				ball.transform.localScale *= 2;
				yield return new WaitForSeconds (15);
				// As with gravity, only this pickup's factor is undone, on the same living ball.
				if (spawn == spawnCount && ball)
					ball.transform.localScale *= 0.5f;
				break;
			case PickupType.Smaller:
				ball.GetComponent<Ball>().Say ("MicroBall");
				// Halves the ball's scale for 15 s and doubles it back only on the same living
				// ball.
				ball.transform.localScale *= 0.5f;
				yield return new WaitForSeconds (15);
				if (spawn == spawnCount && ball)
					ball.transform.localScale *= 2;
				break;
			case PickupType.ShowPath:
				ball.GetComponent<Ball>().Say ("See Ahead");
				((ShowPath)Object.FindObjectOfType (typeof(ShowPath))).follow = ball;
				break;
			case PickupType.NewMaxEnergy:
				ball.GetComponent<Ball>().Say ("Max Energy Expanded");
				// Raises the cap by one and refills energy; the cap returns to its level value on
				// the next load.
				startEnergy++;
				energy = startEnergy;
				break;	
			case PickupType.Coin:
				// Each coin adds 5 + scene - 1 points. Every 100 coins across levels give one
				// energy up to the cap, and the counter restarts at 0.
				score += (5 + Application.loadedLevel - 1);
				levelCoins ++;
				totalCoins ++;
				if (totalCoins >= 100) {
					energy ++;
					if (energy > startEnergy)
						energy = startEnergy;
					switch (GameManager.singleton.language) {
						case 0:
							ball.GetComponent<Ball>().Say ("100 Coins!\n1-UP!");
							break;
						case 1:
							ball.GetComponent<Ball>().Say ("100 Ringe!\n1-UP!");
							break;
						case 2:
							ball.GetComponent<Ball>().Say ("100 Médailles!\n1-UP!");
							break;
					}
					totalCoins = 0;
				}
				break;
		}
	}

   	/// <summary>
   	/// Returns the first slot whose score is strictly lower than the current score, so a tie ranks
   	/// below the existing entry. Returns -1 when the score beats none of the ten.
   	/// </summary>
   	public int GetRank () {
		for (int i = 0; i < 10; i++) {
			if (scores [i].score < score)
				return i;
		}
		return -1;
	}
	
	// Registration Window
	
	private Rect windowRect;
	private bool levelBlock = false;
	private string scoreName = "";
	/// <summary>
	/// Normal time scale recorded in Awake; KillBall, FinishLevel and Abort restore it.
	/// </summary>
	private float oldTimeScale = 0;
	/// <summary>
	/// Time scale saved on pause and restored by Continue or Return.
	/// </summary>
	private float pauseTimeScale = 0;
	/// <summary>
	/// Score slot being named on the score screen, or -1 for none.
	/// </summary>
	private int rank = -1;
	/// <summary>
	/// Highest scene index reached; level buttons below it can be chosen.
	/// </summary>
	private int unlocked = 1;	
	/// <summary>
	/// The registration window moves through three stages: enterCode false shows the offer,
	/// enterCode true shows the code entry, and codeEntered shows the result.
	/// </summary>
	private bool enterCode = false;
	private bool codeEntered = false;
	private bool registrationWindow = false;
	private string registrationName = "";
	private string registrationCode = "";
	/// <summary>
	/// Frame counter driving the in-game registration in Update; 0 means idle.
	/// </summary>
	private int doRegister = 0;
	/// <summary>
	/// Time the window opened at launch; the Not Yet button stays disabled until 5 s after it.
	/// </summary>
	private float nagTime = 0.0f;
	

	
	/// <summary>
	/// Body of the registration window, drawn through the GUI.Window callback in OnGUI; its stage
	/// comes from enterCode and codeEntered.
	/// </summary>
	public void 
	DoRegistrationWindow () {
		if (!this.enterCode) {
			switch (language) {
				case 0:		
					GUI.Label (new Rect (30, 30, 470, 200), "Your Copy of Somersault is not Registered!");
					GUI.Label (new Rect (30, 60, 470, 200), 
			    		"Registering Somersault will let you access all 21 levels of the game, " +
			    		"and it costs only US$15. You can register right within the game, " +
			    		"so you will have all levels unlocked within 3 minutes. "+
			    		"Just click \"Register in-game\" to use instant-activation with "+
			    		"a credit card. Or click \"Register via WWW\" to purchase a registration "+
			    		"code online using any of various payment methods. Click \"Enter Code\" if you "+
			    		"have already purchased a registration code and wish to activate the game.");
			    	break;
				case 1:
					GUI.Label (new Rect (30, 30, 470, 200), "Somersault ist nicht registriert! ");
					GUI.Label (new Rect (30, 60, 470, 200), 
			    		"Durch die Registrierung von Somersault werden Sie alle 21 Level " +
			    		"des Spiels spielen können und es kostet nur 15 US$. Sie können die Registrierung direkt innerhalb des Spiels ausführen. " +
			    		"Dies dauert nur wenige Minuten. Klicken Sie hierfür einfach auf \"Direkt im Spiel registrieren\" " +
			    		"um das Spiel direkt mit ihrer Kreditkarte zu aktivieren. Oder klicken Sie auf \"Im Web registrieren\" " +
			    		"um Ihren persönlichen Registrierungscode online durch die von Ihnen bevorzugte Bezahlmethode zu erwerben. " +
			    		"Falls Sie schon einen Registrierungscode erworben haben klicken Sie auf \"Code eingeben\" um den Code einzutragen.");
			    	break;
				case 2:
					GUI.Label (new Rect (30, 30, 470, 200), "Somersault n’est pas enregistré!");
					GUI.Label (new Rect (30, 60, 470, 200), 
			    		"En vous enregistrant à Somersault vous aurez accès aux 21 niveaux du jeu et cela au " +
			    		"prix de 15 US$. Vous pouvez avoir accès à tous les niveaux pendant une durée de 3 minutes en cliquant sur " +
			    		"«Enregistrer directement» et en payant par carte bancaire. Ou en cliquant sur «Enregistrer par le WWW» " +
			    		"pour commander un code d’enregistrement en ligne en utilisant différentes méthodes de paiement. " +
			    		"Cliquez sur «Entrer code» si vous avez déjà commandé pour activer le jeu.");
			    	break;
			}
		    if (GUI.Button (new Rect (400, 160, 100, 100), MultiStr ("Register\nin-game", "Direkt im Spiel\nregistrieren", "Enregistrer\ndirectement"))) {
		    	audio.Play ();
		    	doRegister = 1;
		    	Screen.showCursor = true;
		    	this.enterCode = false;
		    	this.codeEntered = false;
		    	this.registrationWindow = false;
		    }
			// Shows whole seconds left on the disabled button, truncated; 2.4 s left shows 2.
			var remaining = 5.0f - (Time.time - nagTime);
			if (remaining > 0.0f) {
				GUI.enabled = false;
	    		GUI.Button (new Rect (20, 160, 100, 100), MultiStr ("Not Yet\n", "Sp\u00e4ter\n", "Pas encore\n") + (int)remaining);
		    	GUI.enabled = true;
		    } else if (GUI.Button (new Rect (20, 160, 100, 100), MultiStr ("Not Yet", "Sp\u00e4ter", "Pas encore"))) {
		    	audio.Play ();
				this.registrationWindow = false;
			}
		    if (GUI.Button (new Rect (200, 160, 100, 100), MultiStr ("Enter Code", "Code eingeben", "Entrer code"))) {
		    	audio.Play ();
				this.enterCode = true;
			}
		    // Opens the purchase page in the current language and then quits the application.
		    if (GUI.Button (new Rect (300, 160, 100, 100), MultiStr ("Register\nvia WWW", "Im Web\nregistrieren", "Enregistrer\npar le WWW"))) {
		    	audio.Play ();
		    	switch (language) {
		    		case 0:
						Application.OpenURL ("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=en");
						break;
					case 1:
						Application.OpenURL ("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=de");
						break;
					case 2:
						Application.OpenURL ("http://store.kagi.com/cgi-bin/store.cgi?storeID=YOUR_STORE_ID&page=&lang=fr");
						break;
				}	
				Application.Quit ();
		    }
		 } else if (!this.codeEntered) {
		 	switch (language) {
		 		case 0:
		 			GUI.Label (new Rect (30, 30, 370, 200), "Enter your name and Registration Code exactly as you received them in your confirmation email.");
		 			break;
		 		case 1:
		 			GUI.Label (new Rect (30, 30, 370, 200), "Bitte geben Sie Ihren Namen und Registrierungscode exakt wie in der erhaltenen Best\u00e4tigungsmail ein.");
		 			break;
		 		case 2:
		 			GUI.Label (new Rect (30, 30, 370, 200), "Merci de saisir votre nom et le code d’enregistrement que vous avez reçus dans la confirmation par email.");
		 			break;
		 	}	
		 	switch (language) {
		 		case 0:
		 			GUI.Label (new Rect (30, 100, 100, 30), "Name:");
		 			break;
		 		case 1:
		 			GUI.Label (new Rect (30, 100, 100, 30), "Name:");
		 			break;
		 		case 2:
		 			GUI.Label (new Rect (30, 100, 100, 30), "Nom:");
		 			break;
		 	}	
		 	GUI.Label (new Rect (30, 150, 100, 30), "Code:");
		 	registrationName = GUI.TextField (new Rect (130, 100, 250, 30), registrationName);
		 	registrationCode = GUI.TextField (new Rect (130, 150, 250, 30), registrationCode);
		 	// Submits the name and code, then shows the result stage, which asks IsRegisteredA
		 	// whether they were accepted.
		 	if (GUI.Button (new Rect (280, 160, 100, 100), "Enter.")) {
		 		audio.Play ();
		 		RegistrationManager.EnterCode (registrationName, registrationCode);
				this.codeEntered = true;
			}
		 } else {
		 	if (RegistrationManager.IsRegisteredA ()) {
		 		switch (language) {
		 			case 0:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Thanks for registering Somersault. The complete game is now unlocked. Have fun!");
		    			break;
		 			case 1:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Vielen Dank f\u00fcr die Registrierung. Das Spiel ist jetzt freigeschaltet. Viel Spass!");
		    			break;
		 			case 2:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Merci d'avoir enregistré somersault. Le jeu complet est débloqué maintenant. Amuse-toi bien!");
		    			break;
		    	}    			
		    } else {
		 		switch (language) {
		 			case 0:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Sorry, the registration info you entered was not valid. Please check that you entered it exactly as received in your confirmation email!");	
		    			break;    		
		 			case 1:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Die Registrierungsinformationen die Sie eingegeben haben sind nicht gültig. Bitte \u00fcberpr\u00fcfen Sie, dass Sie diese exakt wie in der erhaltenen Best\u00e4tigungsmail eintragen.");	
		    			break;    		
		 			case 2:
		    			GUI.Label (new Rect (30, 30, 370, 200), "Désolé mais les informations de connexion sont incorrectes. Vérifiez que vous rentrez les informations que vous avez reçues dans la confirmation par email.");	
		    			break;    		
		    	}	
		    }
		    // Closing resets all three stage flags so the window opens at the offer next time.
		    if (GUI.Button (new Rect (280, 160, 100, 100), "OK")) {
		    	audio.Play ();
		    	this.enterCode = false;
		    	this.codeEntered = false;
		    	this.registrationWindow = false;
		    }
		}
	    // The cursor is drawn in window coordinates, so the window origin is subtracted.
	    // DragWindow with no rectangle lets the whole window drag it.
	    GUI.DrawTexture (new Rect(Input.mousePosition.x - windowRect.x, Screen.height - Input.mousePosition.y - windowRect.y, 32, 32), cursor);
		GUI.DragWindow ();
	}

	/// <summary>
	/// Builds button content in which the localized text is only the tooltip. Image buttons
	/// therefore show no text, and the words appear through the tooltip labels OnGUI draws beside
	/// the cursor. Returns null for a language outside 0–2.
	/// </summary>
	public GUIContent
	MultiContent (Texture img, string en, string de, string fr) {
		if (img != null) {
			switch (language) {
				case 0:
					return new GUIContent (img, en);
				case 1:
					return new GUIContent (img, de);
				case 2:
					return new GUIContent (img, fr);
			}
		} else {
			switch (language) {
				case 0:	
					return new GUIContent (string.Empty, en);
				case 1:
					return new GUIContent (string.Empty, de);
				case 2:
					return new GUIContent (string.Empty, fr);
			}
		}		
		return null;
	}
	
	/// <summary>
	/// Returns the string matching language, or null for any other value.
	/// </summary>
	public string
	MultiStr (string en, string de, string fr) {
		switch (language) {
			case 0:
				return en;
			case 1:
				return de;
			case 2:
				return fr;
		}
		return null;
	}
	
	/// <summary>
	/// Scrolls the level page by seven levels in single steps 0.02 s apart; levelBlock keeps the
	/// arrows disabled until it finishes. From offset 0 with sign 1 it ends at 7.
	/// </summary>
	public IEnumerator 
	ShiftLevels (int sign) {
		levelBlock = true;
		for (int i = 0; i < 7; i++) {
			yield return new WaitForSeconds (0.02f);
			levelOffset+=sign;
		}
		levelBlock = false;
	}
 
	/// <summary>
	/// Draws one of three states: the nag screen, the pause screen, or the menus when not playing.
	/// Nothing is drawn here for the game in play. The custom cursor and tooltip come last so they
	/// sit on top of everything.
	/// </summary>
	public void OnGUI() {
		GUI.skin = gui;
		var w = Screen.width;
		var h = Screen.height;
		if (nagScreen) {
			// The nag image keeps a 1024:640 shape scaled to the screen height and centred; at
			// height 768 it is 1228.8 wide.
			var aspect = 1024.0f/640;
			GUI.DrawTexture (new Rect (0, 0, w, h), guiBlack);
			
			switch (language) {
				case 0:
					GUI.DrawTexture (new Rect(w*0.5f - h*aspect*0.5f, 0, h*aspect, h), guiNagEn);
					break;
				case 1:
					GUI.DrawTexture (new Rect(w*0.5f - h*aspect*0.5f, 0, h*aspect, h), guiNagGe);
					break;
				case 2:
					GUI.DrawTexture (new Rect(w*0.5f - h*aspect*0.5f, 0, h*aspect, h), guiNagFr);
					break;
			}		
		    if (GUI.Button (new Rect (w*0.5f - h*0.18f, h*0.8f, h*0.17f, h*0.17f), "Register!")) {
				audio.Play ();
				this.registrationWindow = true;
				windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 520, 280);
				nagScreen = false;
			}
		    if (GUI.Button (new Rect (w*0.5f + h*0.01f, h*0.8f, h*0.17f, h*0.17f), "Not yet.")) {
		    	audio.Play ();
				nagScreen = false;
			}
		
		} else if (pauseScreen) {
			string s = null;
			var cX = w/2;
			var cY = h/2;
			// Scales 1024-unit artwork so 1700 units fit the screen height; at height 850 the
			// factor is 0.5.
			var sf = h/1700.0f;
			GUI.DrawTexture (new Rect(cX - 512*sf, cY - 512*sf, 1024*sf, 1024*sf), guiPaused);
			switch (singleton.language) {	
				case 0:
					s = "Continue";
					break;
				case 1:
					s = "Fortsetzen";
					break;
				case 2:
					s = "Continuer";
					break;
			}
		    // Return resumes, as Continue does.
		    if (GUI.Button (new Rect (cX - 325*sf, cY, 300*sf, 300*sf), s) || Input.GetKeyDown("return")) {
		    	audio.Play ();
				pauseScreen = false;
				Time.timeScale = pauseTimeScale;
			}
			switch (singleton.language) {	
				case 0:
					s = "Abort";
					break;
				case 1:
					s = "Abbrechen";
					break;
				case 2:
					s = "Abandonner";
					break;
			}
		    // Abort counts as a death: the ball is killed and the level reloads if the player has
		    // lives left, else the game ends.
		    if (GUI.Button (new Rect (cX + 25*sf, cY, 300*sf, 300*sf), s)) {
		    	audio.Play ();
		    	pauseScreen = false;
		    	switch (language) {
					case 0:
		    			StartCoroutine (KillBall ("Aborted."));
		    			break;
					case 1:
		    			StartCoroutine (KillBall ("Abgebrochen."));
		    			break;
					case 2:
		    			StartCoroutine (KillBall ("Interrompue."));
		    			break;
		    	}
				Time.timeScale = oldTimeScale;
			}
		} else if (!isPlaying) {
			// Each text is drawn twice, black one pixel off and then white, to give a shadow.
			GUI.skin.label.normal.textColor = Color.black;
			GUI.Label (new Rect(Screen.width - 34, Screen.height - 29, 500, 20), "v1.0");
			GUI.skin.label.normal.textColor = Color.white;
			GUI.Label (new Rect(Screen.width - 35, Screen.height - 30, 500, 20), "v1.0");
			GUI.skin.label.normal.textColor = Color.black;
			string label = null;
		
			// The registration window takes the place of the registered or Register label while
			// open.
			if (registrationWindow) {
		// update the position of window with the result of GUI.Window
		   		windowRect = GUI.Window (0, windowRect, id => DoRegistrationWindow (), "");
			} else if (RegistrationManager.IsRegisteredA ()) {
			 	switch (language) {
					case 0:
		    			label = "Registered to ";
		    			break;
					case 1:
		    			label = "Registriert von ";
		    			break;
					case 2:
		    			label = "Enregistré à ";
		    			break;
		    	}    	
		    	label += RegistrationManager.GetName ();
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label (new Rect(11, Screen.height - 29, 500, 20), label);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label (new Rect(10, Screen.height - 30, 500, 20), label);
				GUI.skin.label.normal.textColor = Color.black;
		    } else {
		 	switch (language) {
				case 0:
		    		label = "Register!";
		    		break;
				case 1:
		    		label = "Registrieren!";
		    		break;
				case 2:
		    		label = "Enregistrer!";
		    		break;
		    }    	
	    	    if (GUI.Button (new Rect (10, Screen.height - 110, 100, 100), label)) {
		    		audio.Play ();
	    	    	registrationWindow = true;
					windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 520, 280);
				}
		    }
			var cX = w * 0.65f;
			var cY = h/2;
			// Fits 1024 units of menu art plus a 50-unit margin to the screen height; at height
			// 1074 the factor is 1.
			var wBase = 1024.0f+50;
			var sf = h/wBase;
			var lX = 100;
			var lY = 100;
			int i;
			if (creditsScreen > 0) 
				GUI.DrawTexture (new Rect(cX - 512*sf, cY - 512*sf, 1024*sf, 1024*sf), guiCreditsScreen);
			else if (options) 
				GUI.DrawTexture (new Rect(cX - 512*sf, cY - 512*sf, 1024*sf, 1024*sf), guiOptionsScreen);
			else if (scoreScreen > 0)
				GUI.DrawTexture (new Rect(cX - 512*sf, cY - 512*sf, 1024*sf, 1024*sf), guiScoreScreen);
			else 
				GUI.DrawTexture (new Rect(cX - 512*sf, cY - 512*sf, 1024*sf, 1024*sf), guiWindow);
			
			// Main menu buttons show only when no panel or credits are open.
			if (!options && !levelchoose && scoreScreen == 0 && creditsScreen == 0) {
				if (GUI.Button (new Rect (cX - (512+lX-256)*sf, cY - (512+lY-339)*sf, 200*sf, 200*sf), MultiContent (guiNew, "Start Game", "Spiel starten", "Commencer le Jeu"))) {
			    	audio.Play ();
					twoPlayers = false;
					StartPlaying ();
			    }
				if (GUI.Button (new Rect (cX - (512+lX-330)*sf, cY - (512+lY-715)*sf, 278*sf, 278*sf), MultiContent (guiHigh, "High Scores", "Bestenliste", "Meilleurs Scores"))) {
			    	audio.Play ();
					windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 420, 420);		    	
					scoreScreen = 1;
			    }
				if (GUI.Button (new Rect (cX - (512+lX-210)*sf, cY - (512+lY-523)*sf, 251*sf, 251*sf), MultiContent (guiSelect, "Choose Level", "Levelauswahl", "Choisir le Niveau"))) {
			    	audio.Play ();
					levelchoose = true;
			    }
				if (GUI.Button (new Rect (cX - (512+lX-584)*sf, cY - (512+lY-780)*sf, 242*sf, 242*sf), MultiContent (this.guiOptions, "Settings", "Einstellungen", "Paramètres"))) {
			    	audio.Play ();
					windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 420, 420);
					options = true;
			    }
				if (GUI.Button (new Rect (cX - (512+lX-770)*sf, cY - (512+lY-690)*sf, 200*sf, 200*sf), MultiContent (this.guiExit, "Quit Somersault", "Somersault Beenden", "Quitter Somersault"))) {
			    	audio.Play ();
			        Application.Quit();
			    }
			    GUI.skin = guinon;
				// A button with the skin that draws nothing, laid over the menu art, opens the
				// credits.
				if (GUI.Button (new Rect (cX - (512+lX-520)*sf, cY - (512+lY-290)*sf, 400*sf, 400*sf), MultiContent (null, "Credits", "Credits", "Crédits"))) {
			    	audio.Play ();
			    	creditsScreen = 3;
			    }
			}	


			if (levelchoose) {
				// Previous is enabled while the offset is above 0 and no shift runs, and Next
				// while the offset is below levelCount - 9. Each handler checks the same condition
				// again.
				GUI.enabled = (levelOffset > 0 && !levelBlock);
	    	    if (GUI.Button (new Rect (cX - (512+lX-50-378)*sf, cY - (512+lY-40-170)*sf, 126*sf, 126*sf), MultiContent (this.guiPrev, "Previous", "Zurück", "Précédent"))) {
			    	audio.Play ();
		    		if (levelOffset > 0 && !levelBlock) 
		    			StartCoroutine (ShiftLevels (-1));
			    }
				GUI.enabled = (levelOffset < Application.levelCount-9 && !levelBlock);
	    	    if (GUI.Button (new Rect (cX - (512+lX-30-873)*sf, cY - (512+lY-30-506)*sf, 126*sf, 126*sf), MultiContent (this.guiNext, "Next", "Weiter", "Prochain"))) {
			    	audio.Play ();
		    		if (levelOffset < Application.levelCount-9 && !levelBlock) 
		    			StartCoroutine (ShiftLevels (1));
			    }
				GUI.enabled = true;
				
			    GUI.skin = guinon;
				if (GUI.Button (new Rect (cX - (512+lX-520)*sf, cY - (512+lY-290)*sf, 400*sf, 400*sf), MultiContent (null, "Return to Main Menu", "Zurück zum Hauptmenü", "Retour au Menu Principal"))) {
			    	audio.Play ();
					levelchoose = false;
			    }
				// Shows up to seven buttons from levelOffset, leaving out the last scene index.
				// Button i loads scene i+1 and is enabled when i < unlocked, and the game is
				// registered or i < 4. With unlocked at 3, buttons 0–2 are enabled and open scenes
				// 1–3.
				for (i = levelOffset; i < levelOffset + 7 && i < Application.levelCount-1; i++) {
			    	GUI.skin = guilsel;
			    	if (i < levelButtons.Length) {
				    	GUI.skin.button.normal.background = (Texture2D)levelButtons [i].normal;
				    	GUI.skin.button.active.background = (Texture2D)levelButtons [i].clicked;
				    	GUI.skin.button.hover.background = (Texture2D)levelButtons [i].rollover;
			    	}
		    		if (i < unlocked && (RegistrationManager.IsRegisteredA () || i < 4)) {
				    		if (GUI.Button (new Rect (cX - (512+lX-20 - levelButtons [i-levelOffset].x)*sf, cY - (512+lY - levelButtons [i-levelOffset].y)*sf, levelButtons [i-levelOffset].size*sf, levelButtons [i-levelOffset].size*sf), 
			    				MultiContent (null, "Go to level " + i, "Zu Level " + i + "wechseln", "Vers Niveau " + i))) {
				    			audio.Play ();
				    			// Choosing the scene already loaded only closes the selector.
				    			if (i+1 != Application.loadedLevel)
				    				Application.LoadLevel (i+1);	
				    			levelchoose = false;
					    	}
					} else {
			    			GUI.enabled = false; 
				    		GUI.Button (new Rect (cX - (512+lX-20 - levelButtons [i-levelOffset].x)*sf, cY - (512+lY - levelButtons [i-levelOffset].y)*sf, levelButtons [i-levelOffset].size*sf, levelButtons [i-levelOffset].size*sf), 
			    				MultiContent (null, "Go to level " + i, "Zu Level " + i + "wechseln", "Vers Niveau " + i));
				    		GUI.enabled = true;
					}
		    	}
				// Escape closes the level selector.
				if (Input.GetKeyDown ("escape"))
					levelchoose = false;
			}
	
			if (options) {
				GUI.Box (new Rect (cX - 15*sf, cY + 185*sf, 188*sf, 70*sf), MultiContent (null, "Audio Volume", "Lautstärke", "Volume Audio"));
				// Volume applies immediately and is saved when the panel closes.
				AudioListener.volume = GUI.HorizontalSlider (new Rect (cX - 15*sf, cY + 185*sf, 188*sf, 70*sf), AudioListener.volume, 0.0f, 1.0f);
				// The toggle is checked for windowed mode, so its value is inverted; the
				// fullscreen setting is saved every frame the panel is drawn.
				Screen.fullScreen = !GUI.Toggle (new Rect (cX - 238*sf, cY - 148*sf, 40*sf, 40*sf), !Screen.fullScreen, MultiContent (null, "Toggle windowed mode", "Fenster/Vollbild", "Changer mode Fenêtre"));
				PlayerPrefs.SetInt ("fullscreen", Screen.fullScreen ? 1 : 0);
				musicEnable = GUI.Toggle (new Rect (cX + 64*sf, cY + 312*sf, 40*sf, 40*sf), musicEnable, MultiContent (null, "Toggle music", "Musik an/aus", "Changer de Musique"));
				// Each quality toggle shows checked only for the current level; clicking one sets
				// and saves that level, so they behave as radio buttons.
				if (GUI.Toggle (new Rect (cX - 293*sf, cY + 82*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Fastest, MultiContent (null, "Fastest Quality", "Schnellste Grafik", "Graphismes Super Rapide"))) {
					QualitySettings.currentLevel = QualityLevel.Fastest;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
				if (GUI.Toggle (new Rect (cX - 282*sf, cY + 153*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Fast, MultiContent (null, "Fast Quality", "Schnelle Grafik", "Graphismes Rapide"))) {
					QualitySettings.currentLevel = QualityLevel.Fast;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
				if (GUI.Toggle (new Rect (cX - 227*sf, cY + 120*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Simple, MultiContent (null, "Simple Quality", "Einfache Grafik", "Graphismes Simples"))) {
					QualitySettings.currentLevel = QualityLevel.Simple;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
				if (GUI.Toggle (new Rect (cX - 164*sf, cY + 140*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Good, MultiContent (null, "Good Quality", "Gute Grafik", "Graphismes un peu Meilleurs"))) {
					QualitySettings.currentLevel = QualityLevel.Good;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
				if (GUI.Toggle (new Rect (cX - 220*sf, cY + 172*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Beautiful, MultiContent (null, "Beautiful Quality", "Schöne Grafik", "Beaux Graphismes"))) {
					QualitySettings.currentLevel = QualityLevel.Beautiful;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
				if (GUI.Toggle (new Rect (cX - 158*sf, cY + 224*sf, 40*sf, 40*sf), QualitySettings.currentLevel == QualityLevel.Fantastic, MultiContent (null, "Fantastic Quality", "Fantastische Grafik", "Graphismes Fantastiques"))) {
					QualitySettings.currentLevel = QualityLevel.Fantastic;
					PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
				}
			    // Done or Escape saves the music and volume settings and closes the panel.
			    if (GUI.Button (new Rect (cX + 200*sf, cY + 70*sf, 160*sf, 160*sf), MultiContent (this.guiDone, "Return to Main Menu", "Zurück zum Hauptmenü", "Retour au Menu Principal")) || Input.GetKeyDown ("escape")) {
			    	audio.Play ();
			    	PlayerPrefs.SetInt ("musicEnable", musicEnable ? 1 : 0);
			    	PlayerPrefs.SetFloat ("volume", AudioListener.volume);
					options = false;
			    }
			    GUI.skin = guiscreen;

  			    // Counts resolutions at least 600 high to size the scroll area at 25 pixels per
  			    // row.
  			    var res = 0;
			    foreach (Resolution r in Screen.resolutions) 
			    	if (r.height >= 600)
			    		res ++;
				scrollPosition = GUI.BeginScrollView(new Rect (cX - 20*sf, cY - 180*sf, 240*sf, 240*sf), scrollPosition, 
					new Rect (0, 0, 240*sf - 20, 25 * res));
					
			    i = 0;
			    foreach (Resolution r in Screen.resolutions) {
			    	if (r.height >= 600) {
						if (GUI.Toggle (new Rect (0, 25*i++, 240*sf - 20, 25), Screen.width == r.width && Screen.height == r.height,
							new GUIContent ("" + r.width + "x" + r.height, 
							MultiStr ("Set Screen Mode to ", "Auflösung auf ", "Changer le mode écran à") + r.width + "x" + r.height + MultiStr ("", " einstellen", "")))) {
							// A resolution is applied and saved only when it differs from the
							// current one, so the checked toggle does not reset the screen every
							// frame.
							if (Screen.width != r.width || Screen.height != r.height) {
								Screen.SetResolution (r.width, r.height, Screen.fullScreen);
								PlayerPrefs.SetInt ("width", r.width);
								PlayerPrefs.SetInt ("height", r.height);
							}
						}
			    	}
			    }
			    GUI.EndScrollView ();
			}
			
			
			if (scoreScreen > 0) {
			    // Done, Return, Escape and New Game all save the ten entries and clear rank; New
			    // Game then starts playing.
			    if (GUI.Button (new Rect (cX - (512+lX-600)*sf, cY - (512+lY-900)*sf, 126*sf, 126*sf), MultiContent (this.guiDone, "Return to Main Menu", "Zurück zum Hauptmenü", "Retour au Menu Principal")) || Input.GetKeyDown ("return") || Input.GetKeyDown("escape")) {
			    	audio.Play ();
					scoreScreen = 0;
					rank = -1;
					for (i = 0; i < 10; i++) {
						PlayerPrefs.SetString ("names" + i, scores [i].name);
						PlayerPrefs.SetInt ("scores" + i, scores [i].score);
					}
				}
			    if (GUI.Button (new Rect (cX - (512+lX-450)*sf, cY - (512+lY-900)*sf, 126*sf, 126*sf), MultiContent (this.guiNew, "Start New Game", "Neues Spiel Starten", "Commencer un Nouveau Jeu"))) {
					audio.Play ();
					scoreScreen = 0;
					rank = -1;
					for (i = 0; i < 10; i++) {
						PlayerPrefs.SetString ("names" + i, scores [i].name);
						PlayerPrefs.SetInt ("scores" + i, scores [i].score);
					}
					StartPlaying ();
				}
				GUI.skin.label.normal.textColor = Color.white;
				for (i = 0; i < 10; i++) {
					var xp = cX - (512 - 270) * sf;
					var yp = cY - (512 - 320 - i * 43)*sf;
					// The slot just earned gets a text field with focus while its name is empty.
					// One particular name sets unlocked to 999, opening every level button; that
					// value is not written to PlayerPrefs here.
					if (rank == i) {
				        GUI.DrawTexture (new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 32, 32), cursor);
						GUI.SetNextControlName("textInput");
						scores [i].name = GUI.TextField (new Rect ( xp-3, yp, 350*sf, 26), scores [i].name);
						if (scores [i].name == "")
							GUI.FocusControl("textInput");
						if (scores [i].name == "ALMIGHTY_ULTD")
							unlocked = 999;
					} else {
						GUI.Label (new Rect (xp, yp, 300, 20), scores [i].name);
					}
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
						GUI.Label (new Rect (xp + 250*sf, yp, 200 * sf, 20), "" + scores [i].score);
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				}
				// A score that did not place is shown below the table, half a row past the tenth
				// entry.
				if (rank == -1 && score != 0) {
					var xp = cX - (512 - 270) * sf;
					var yp = cY - (512 - 320 - 10.5f * 43)*sf;
					switch (language) {
						case 0:
							GUI.Label (new Rect (xp, yp, 300, 20), "Your Last Score:");
							break;
						case 1:
							GUI.Label (new Rect (xp, yp, 300, 20), "Dein Letztes Spiel:");
							break;
						case 2:
							GUI.Label (new Rect (xp, yp, 300, 20), "Ton dernier Score:");
							break;
					}
					GUI.skin.label.alignment = TextAnchor.MiddleRight;
						GUI.Label (new Rect (xp + 250*sf, yp, 200 * sf, 20), "" + score);
					GUI.skin.label.alignment = TextAnchor.MiddleLeft;
				}
				GUI.skin.label.normal.textColor = Color.black;
				GUI.skin.label.alignment = TextAnchor.UpperLeft;
	
			}
			// Closing the credits takes a release, a press and then another release. The release
			// of the click that opened them therefore only uses up the first step.
			if (creditsScreen == 3) {
				if (Input.GetMouseButtonUp (0))
					creditsScreen--;
			} else if (creditsScreen == 2) {
				if (Input.GetMouseButtonDown (0))
					creditsScreen--;
			} else if (creditsScreen == 1) {
				if (Input.GetMouseButtonUp (0)) {
					creditsScreen--;
			    	audio.Play ();
				}
			}

		}
        // Cursor and tooltip are drawn last in all states; the tooltip has the same
        // black-then-white shadow as the labels.
        GUI.skin = gui;
        GUI.DrawTexture (new Rect(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 32, 32), cursor);
		GUI.skin.label.normal.textColor = Color.black;
		GUI.Label (new Rect (Input.mousePosition.x+33, Screen.height - Input.mousePosition.y + 16, 300, 32), GUI.tooltip);
		GUI.skin.label.normal.textColor = Color.white;
		GUI.Label (new Rect (Input.mousePosition.x+32, Screen.height - Input.mousePosition.y + 15, 300, 32), GUI.tooltip);
		GUI.skin.label.normal.textColor = Color.black;
		
	}
	

	/// <summary>
	/// Needs a PadMaker in the first scene; OnLevelWasLoaded re-activates it after each load.
	/// </summary>
	public void Start () { 
		padMaker = ((PadMaker)Object.FindObjectOfType (typeof(PadMaker))).gameObject;
	}
	
	/// <summary>
	/// Sets up the persistent manager and restores saved state before any scene logic runs.
	/// </summary>
	public void Awake () {
		singleton = this;
		DontDestroyOnLoad (this);
		// On first run the quality comes from graphics memory, halved when the vendor string
		// contains one particular name. Below 64 gives Fastest, below 128 Simple, below 256
		// Beautiful, else Fantastic; e.g. 200 MB gives Beautiful, or Simple once halved to 100.
		if (PlayerPrefs.GetInt ("firstRun", 1) == 1) {
			int mem = SystemInfo.graphicsMemorySize;
			if (SystemInfo.graphicsDeviceVendor.ToLower().Contains("intel")) {
				mem = mem / 2;
			}
			if (mem < 64)
				QualitySettings.currentLevel = QualityLevel.Fastest;
			else if (mem < 128)
				QualitySettings.currentLevel = QualityLevel.Simple;
			else if (mem < 256)
				QualitySettings.currentLevel = QualityLevel.Beautiful;
			else	
				QualitySettings.currentLevel = QualityLevel.Fantastic;
			PlayerPrefs.SetInt ("quality", (int)QualitySettings.currentLevel);
			PlayerPrefs.SetInt ("firstRun", 0);
		} else
			QualitySettings.currentLevel = (QualityLevel)PlayerPrefs.GetInt ("quality",0);
		// Restores the saved resolution and mode, defaulting to 1024×768 fullscreen, and changes
		// the screen only when it differs.
		if (Screen.width != PlayerPrefs.GetInt ("width", 1024) ||
			Screen.height != PlayerPrefs.GetInt ("height", 768) ||
			Screen.fullScreen != (PlayerPrefs.GetInt ("fullscreen", 1) == 1))
			Screen.SetResolution (PlayerPrefs.GetInt ("width", 1024), 
				PlayerPrefs.GetInt ("height", 768), 
				PlayerPrefs.GetInt ("fullscreen", 1) == 1);
		language = SomersaultPlugin.GetLanguage ();
		musicEnable = (PlayerPrefs.GetInt ("musicEnable", 1) == 1);
		AudioListener.volume = PlayerPrefs.GetFloat ("volume", 1.0f);
		for (int i = 0; i < 10; i++) {
			scores [i].name = PlayerPrefs.GetString ("names" + i, "Nobody");
			scores [i].score = PlayerPrefs.GetInt ("scores" + i, 0);
		}
		// Records the normal time scale that later restores return to.
		oldTimeScale = Time.timeScale;
		
		unlocked = PlayerPrefs.GetInt ("unlocked", 1);
		
		// Unregistered games open the registration window at launch and start the 5-second Not Yet
		// delay.
		RegistrationManager.Load ();
		if (!RegistrationManager.IsRegisteredA ()) {
			nagTime = Time.time;
			registrationWindow = true;
			windowRect = new Rect(Screen.width/2 - 210, Screen.height/2 - 200, 520, 280);
		}	
		
		StartCoroutine (OnLevelWasLoaded());
	}

	/// <summary>
	/// Starts a game on the current scene. Energy 1000 is clamped by the first spawn, and isPlaying
	/// makes OnLevelWasLoaded spawn a ball after the reload. Lives and curLevel are set in the same
	/// frame, before that method's first yield completes.
	/// </summary>
	public void StartPlaying () {
		score = 0;
		totalCoins = 0;
		curPlayer = 0;
		energy = 1000;
		isPlaying = true;
		if (Object.FindObjectOfType (typeof(BlurEffect)))
			((BlurEffect)Object.FindObjectOfType (typeof(BlurEffect))).enabled = false;
		isLoaded = false;
		Application.LoadLevel (Application.loadedLevel);
		numLives [0] = startLives;
		numLives [1] = startLives;
		curLevel [0] = Application.loadedLevel;
		curLevel [1] = Application.loadedLevel;
	}
}
