// The start's scene builder: it makes scene n in code, wired as the engine's inspector would have
// wired it. One plain layout serves every level index; missing art is a blank placeholder.
using System;
using UnityEngine;

public static class Scene
{
	// The first scene, the 21 levels and the last scene.
	public const int levelCount = 23;
	/// <summary>
	/// The layout is measured from this point: the camera stands 25 units from it along negative z,
	/// and the pickups and set pieces are stacked below it, starting at spawn.y - 4.
	/// </summary>
	public static readonly Vector3 spawn = new Vector3 (0, 0, 0);

	// Registers the builder for LoadLevel and loads the first scene.
	public static void Start () {
		// This is set before the first load, so the count of 23 is already in place while scene 0
		// is being built.
		Application.levelCount = levelCount;
		// The builder is registered ahead of Engine.Load (0), so it is in place before the first
		// scene is asked for.
		Engine.sceneBuilder = Build;
		Engine.Load (0);
	}

	static GameObject Make (string name, Vector3 position, params Type[] components) {
		GameObject go = new GameObject (name);
		go.transform.position = position;
		foreach (Type t in components)
			go.AddComponent (t);
		return go;
	}

	/// <summary>
	/// Returns a blank asset of type T whose only content is its name. Each call makes a new
	/// instance, so two calls with the same name give two distinct objects.
	/// </summary>
	static T Art<T> (string name) where T : UnityEngine.Object, new() {
		T art = new T ();
		art.name = name;
		return art;
	}

	/// <summary>
	/// Works like Make, but the scale becomes the size, and a plain Collider is added after the
	/// listed types. This program's Physics takes a box's half extents from lossyScale times 0.5,
	/// so size is the full width, height and depth. For example, a width of 80 spans x from 40 left
	/// to 40 right of the position.
	/// </summary>
	static GameObject Solid (string name, Vector3 position, Vector3 size, params Type[] components) {
		GameObject go = Make (name, position, components);
		go.transform.localScale = size;
		go.AddComponent<Collider> ();
		return go;
	}

	static GameObject Trigger (string name, Vector3 position, Vector3 size, params Type[] components) {
		GameObject go = Solid (name, position, size, components);
		go.GetComponent<Collider> ().isTrigger = true;
		return go;
	}

	/// <summary>
	/// The scale is zero, so the GUITexture's screen rectangle has zero width and height. Its width
	/// is scale times screen width plus the pixel inset, and the inset is left empty here.
	/// </summary>
	static GameObject Bubble () {
		GameObject bubble = Make ("Bubble", Vector3.zero, typeof(GUITexture), typeof(Bubble));
		bubble.GetComponent<Bubble> ().skin = Art<GUISkin> ("bubbleSkin");
		bubble.GetComponent<Bubble> ().skinsmall = Art<GUISkin> ("bubbleSkinSmall");
		bubble.transform.localScale = Vector3.zero;
		return bubble;
	}

	static GameObject Coin (Vector3 position) {
		GameObject coin = Trigger ("Coin", position, Vector3.one, typeof(Pickup));
		coin.GetComponent<Pickup> ().pickupType = PickupType.Coin;
		return coin;
	}

	static GameObject Talker (string name, Vector3 position) {
		GameObject partner = Make (name, position, typeof(Animation));
		partner.GetComponent<Animation> ().clip = Art<AnimationClip> ("talk");
		return partner;
	}

	/// <summary>
	/// Every n gets the same layout, with two exceptions: only scene 0 gets the tutorial screen,
	/// and only scenes above 0 get the hint bubble. Each set piece sits on x = 0 and moves y
	/// further down than the last. With the spawn at the origin, the crystal switch ends at -36,
	/// the crystal talk zone at -56, the UFO zone at -86 and the goal at -98.
	/// </summary>
	public static void Build (int n) {
		// The camera, with its music.
		GameObject cam = Make ("Main Camera", spawn - Vector3.forward * 25, typeof(Camera), typeof(Skybox), typeof(BallFollow), typeof(MotionBlur), typeof(BlurEffect), typeof(AudioSource));
		// The tag is what lets Camera.main find this camera. It stands at (0, 0, -25), and because
		// its rotation stays identity, it looks along +z toward the spawn.
		cam.tag = "MainCamera";
		cam.GetComponent<Skybox> ().material = Art<Material> ("sky");
		cam.GetComponent<BallFollow> ().allowFreeYScroll = true;
		cam.GetComponent<AudioSource> ().loop = true;

		// The ball and what it instantiates.
		GameObject bubble = Engine.MakePrefab (Bubble ());
		// The GameManager below is given this ball object itself in both ballPrefab slots, not
		// anything MakePrefab returns for it. The ball and its character both sit at the origin,
		// so the parented character keeps local position zero.
		GameObject ball = Make ("Ball", Vector3.zero, typeof(Ball), typeof(Rigidbody), typeof(SphereCollider));
		ball.tag = "Player";
		GameObject character = Make ("mainchar_ani", Vector3.zero, typeof(Animation), typeof(Renderer));
		character.transform.parent = ball.transform;
		character.GetComponent<Animation> ().clip = Art<AnimationClip> ("roll");
		ball.GetComponent<Ball> ().bubble = bubble;
		ball.GetComponent<Ball> ().character = character;
		Engine.MakePrefab (ball);
		GameObject properCoin = Engine.MakePrefab (Coin (Vector3.zero));
		GameObject endAnimation = Engine.MakePrefab (Make ("EndAnimation", Vector3.zero, typeof(Animation)));

		// The GameManager prefab and its launcher.
		GameObject gmObject = Make ("GameManager", Vector3.zero, typeof(GameManager), typeof(AudioSource));
		GameManager gm = gmObject.GetComponent<GameManager> ();
		gm.ballPrefab = new GameObject[] { ball, ball };
		gm.properCoin = properCoin;
		gm.endAnimation = endAnimation;
		gm.gui = Art<GUISkin> ("gui");
		gm.guiscreen = Art<GUISkin> ("guiscreen");
		gm.guilsel = Art<GUISkin> ("guilsel");
		gm.guinon = Art<GUISkin> ("guinon");
		// Every public field of GameManager whose declared type is exactly Texture gets a blank
		// Texture2D named after the field. A field declared as Texture2D fails the == test and
		// stays unset.
		foreach (System.Reflection.FieldInfo f in typeof(GameManager).GetFields ())
			if (f.FieldType == typeof(Texture))
				f.SetValue (gm, Art<Texture2D> (f.Name));
		gm.guiFont = Art<Font> ("guiFont");
		gm.levelButtons = new LevelButton[7];
		// The buttons go in rows of three, 125 pixels apart across and 130 down. For i = 4 that is
		// column 1, row 1, so x = 145 and y = 390. For i = 6 a third row starts alone, at x = 20
		// and y = 520.
		for (int i = 0; i < 7; i++) {
			gm.levelButtons [i] = new LevelButton ();
			gm.levelButtons [i].normal = Art<Texture2D> ("level" + i);
			// Left of the Previous button and clear of the return area.
			gm.levelButtons [i].x = 20 + (i % 3) * 125;
			gm.levelButtons [i].y = 260 + (i / 3) * 130;
			gm.levelButtons [i].size = 120;
		}
		Engine.MakePrefab (gmObject);
		Make ("GameManagerLauncher", Vector3.zero, typeof(GameManagerLauncher)).GetComponent<GameManagerLauncher> ().gm = gmObject;

		// Drawing the paddle: the full-screen GUITexture above the others, the click plane and
		// the two paddles, parked far away.
		GameObject padMaker = Make ("PadMaker", new Vector3 (0.5f, 0.5f, 1), typeof(GUITexture), typeof(PadMaker));
		// At viewport (0.5, 0.5) with the default scale of one, the rectangle covers the whole
		// screen. On 1024 by 768 it comes out as x = 512 - 512 = 0 and y = 384 - 384 = 0, with
		// width 1024 and height 768.
		padMaker.GetComponent<GUITexture> ().texture = Art<Texture2D> ("blank");
		// The plane runs through the origin and is a hundredth of a unit thick. It sits on layer
		// 8, and this program's Raycast skips any collider whose layer bit is missing from the
		// mask, so a mask must include 1 << 8 = 256 to hit it.
		Solid ("ClickPlane", Vector3.zero, new Vector3 (100000, 100000, 0.01f)).layer = 8;
		GameObject pad = Make ("Paddle", Vector3.one * 10000, typeof(JumpPad), typeof(MultiAudio), typeof(AudioSource));
		pad.GetComponent<MultiAudio> ().clips = new AudioClip[] { Art<AudioClip> ("boing1"), Art<AudioClip> ("boing2") };
		Make ("StickyPaddle", Vector3.one * 10000, typeof(StickPaddle));

		Make ("SpawnPosition", spawn);
		// These are bare markers with only a transform. The borders stand 60 units to either side
		// of the spawn, which is also the x where the UFO is later placed on the left.
		Make ("LeftBorder", new Vector3 (-60, 0, 0));
		Make ("RightBorder", new Vector3 (60, 0, 0));
		Make ("BallLight", Vector3.zero, typeof(Light)).GetComponent<Light> ().shadows = LightShadows.Hard;
		Make ("ShowPath", Vector3.zero, typeof(ShowPath)).GetComponent<ShowPath> ().marker = Engine.MakePrefab (Make ("PathMarker", Vector3.zero));
		if (n == 0)
			Make ("TutorialScreen", Vector3.zero, typeof(TutorialScreen));

		// The levels greet the ball in the player's language.
		if (n > 0) {
			// This second bubble stays in the scene and is never passed to MakePrefab. It carries
			// the hint in English, German and French.
			MultiString hint = new MultiString ();
			hint.en = "Draw a paddle with the mouse!";
			hint.de = "Zeichne ein Paddel mit der Maus!";
			hint.fr = "Dessine une planche avec la souris !";
			Bubble ().GetComponent<Bubble> ().multiText = hint;
		}

		// The HUD.
		Make ("Timer", new Vector3 (0.5f, 0.95f, 0), typeof(GUIText), typeof(Timer));
		Make ("CoinCount", new Vector3 (0.85f, 0.95f, 0), typeof(GUIText), typeof(CoinCount));
		Make ("FPS", new Vector3 (0.95f, 0.05f, 0), typeof(GUIText), typeof(FPS));
		GameObject energy = Make ("Energy", Vector3.zero, typeof(GUITexture));
		energy.transform.localScale = Vector3.zero;
		// A zero scale plus a 64 by 64 inset gives a fixed 64-pixel square whose lower left corner
		// is at the object's viewport position, whatever the screen size.
		energy.GetComponent<GUITexture> ().pixelInset = new Rect (0, 0, 64, 64);
		Make ("LivesAndEnergy", Vector3.zero, typeof(Animation), typeof(LivesAndEnergy)).GetComponent<LivesAndEnergy> ().energyObject = Engine.MakePrefab (energy);
		GameObject cursor = Make ("Cursor", Vector3.zero, typeof(GUITexture), typeof(Cursor));
		cursor.transform.localScale = Vector3.zero;
		// The inset (0, -32, 32, 32) hangs a 32-pixel square just below the cursor's position, so
		// the square's top left corner sits on that point.
		cursor.GetComponent<GUITexture> ().pixelInset = new Rect (0, -32, 32, 32);
		Make ("Listener", Vector3.zero, typeof(Listener));

		// Below the spawn point, where the falling ball passes them in turn: the pickups, a
		// BonBon and a SuperCoin.
		float y = spawn.y - 4;
		// The step runs after each coin, so the three coins land at spawn.y - 4, -6 and -8, and y
		// leaves the loop at spawn.y - 10. The ten pickups then run two units apart, from Live at
		// -10 down to Stick at -28.
		for (int i = 0; i < 3; i++, y -= 2)
			Coin (new Vector3 (0, y, 0));
		foreach (PickupType type in new PickupType[] { PickupType.Live, PickupType.Energy, PickupType.NewMaxEnergy, PickupType.ShowPath, PickupType.Larger, PickupType.Smaller, PickupType.HighGrav, PickupType.LowGrav, PickupType.SlowMo, PickupType.Stick }) {
			Trigger (type.ToString (), new Vector3 (0, y, 0), Vector3.one, typeof(Pickup)).GetComponent<Pickup> ().pickupType = type;
			y -= 2;
		}
		Trigger ("BonBon", new Vector3 (0, y, 0), Vector3.one, typeof(BonBon));
		y -= 2;
		Trigger ("SuperCoin", new Vector3 (0, y, 0), Vector3.one, typeof(SuperCoin));
		y -= 4;

		// A crystal switch with its wall, the accelerator tube and stone, and a conveyor.
		Material crystal = Art<Material> ("crystal");
		GameObject wall = Solid ("SwitchWall", new Vector3 (8, y, 0), new Vector3 (1, 6, 4));
		GameObject crystalSwitch = Solid ("ChrystalSwitch", new Vector3 (0, y, 0), new Vector3 (2, 1, 2), typeof(ChrystalSwitch), typeof(Renderer), typeof(AudioSource));
		crystalSwitch.GetComponent<Renderer> ().sharedMaterial = crystal;
		crystalSwitch.GetComponent<ChrystalSwitch> ().switchWall = wall;
		crystalSwitch.GetComponent<ChrystalSwitch> ().col = new Color (0, 0.5f, 1);
		y -= 4;
		Solid ("Beschleunigungsrohr", new Vector3 (0, y, 0), new Vector3 (2, 2, 2), typeof(Beschleunigungsrohr));
		y -= 6;
		GameObject stone = Solid ("Beschleunigungsstein", new Vector3 (0, y, 0), new Vector3 (2, 1, 2), typeof(Beschleunigungsstein), typeof(MeshFilter));
		stone.GetComponent<MeshFilter> ().mesh = Art<Mesh> ("stone");
		stone.GetComponent<MeshFilter> ().mesh.vertices = new Vector3[] { new Vector3 (1, 0, 0), Vector3.zero, new Vector3 (-1, 0, 0) };
		y -= 4;
		Solid ("Fliessband", new Vector3 (0, y, 0), new Vector3 (40, 1, 4), typeof(FliessbandUV), typeof(Renderer)).GetComponent<Renderer> ().sharedMaterial = Art<Material> ("conveyor");
		y -= 6;

		// The two cutscene zones.
		GameObject talk = Trigger ("CrystalTalk", new Vector3 (0, y, 0), new Vector3 (80, 2, 10), typeof(CrystalTalk));
		CrystalTalk crystalTalk = talk.GetComponent<CrystalTalk> ();
		crystalTalk.chatPos = Make ("ChatPos", new Vector3 (0, y - 2, 0)).transform;
		crystalTalk.chatPartner = Talker ("Crystal", new Vector3 (4, y - 2, 0));
		crystalTalk.bubbleHook = crystalTalk.chatPartner;
		crystalTalk.bubble = bubble;
		y -= 30;
		GameObject ufoZone = Trigger ("SpawnUFO", new Vector3 (0, y, 0), new Vector3 (80, 2, 10), typeof(SpawnUFO), typeof(AudioSource));
		SpawnUFO spawnUFO = ufoZone.GetComponent<SpawnUFO> ();
		spawnUFO.chatPos = Make ("UFOChatPos", new Vector3 (0, y - 2, 0)).transform;
		spawnUFO.chatPartner = Talker ("Villager", new Vector3 (4, y - 2, 0));
		spawnUFO.bubbleHook = spawnUFO.chatPartner;
		spawnUFO.bubble = bubble;
		spawnUFO.ufo = Engine.MakePrefab (Make ("UFO", Vector3.zero, typeof(ufo)));
		// This puts the UFO on the left border's x, 10 units above its zone: with the spawn at the
		// origin, that is (-60, -76, 0).
		spawnUFO.ufoPos = new Vector3 (-60, y + 10, 0);
		y -= 6;

		// A hazard and, last, the level's goal.
		Solid ("Hazard", new Vector3 (0, y, 0), new Vector3 (4, 1, 4), typeof(Hazard));
		y -= 6;
		// The goal is the last and lowest piece, and it is as wide as the two cutscene zones.
		Trigger ("Goal", new Vector3 (0, y, 0), new Vector3 (80, 2, 10), typeof(Goal));
	}
}
