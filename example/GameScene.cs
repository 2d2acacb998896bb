// Scene 1, "s1": the game itself. This part builds the play field: cameras, the ball, the floor, the bubbles,
// backgrounds, effects, HUD texts; GameSceneMenus.cs builds the buttons and the groups they open.
using UnityEngine;

public static partial class GameScene
{
	/// <summary>Set before BuildMenus: what the buttons and groups need from the play field.</summary>
	public static GameControllerScript controller;
	/// <summary>
	/// mainCamera and hudCamera are set first in Build and read by almost every builder after it.
	/// hubble is set in BuildHubble, matrixButton in BuildHud and bubblesGroup in BuildBubbles, so
	/// each is null until its builder has run.
	/// </summary>
	public static Camera mainCamera, hudCamera;
	public static HubbleScriptC hubble;
	public static MatrixButtonScript matrixButton;
	public static BubblesGroupScript bubblesGroup;

	/// <summary>The HUD camera looks at its own children, far below the play field: y of its place.</summary>
	public const float HudY = -100;
	/// <summary>
	/// The floor's 1-unit box centred here spans y -5 to -4. The ball and bubbles start at FloorY +
	/// 1 = -3.5, so with radius 0.5 their lowest point is -4, resting on the floor's top.
	/// </summary>
	public const float FloorY = -4.5f;

	/// <summary>
	/// The order matters. BuildHud must follow BuildHubble, because it fetches the ball's
	/// HubbleYuppiScript. BuildBubbles must follow BuildHud, because it copies matrixButton. The
	/// cross-links come once all these objects exist, and BuildMenus needs controller, hubble and
	/// hudCamera already set.
	/// </summary>
	public static void Build ()
	{
		// Only this camera gets the MainCamera tag, so Camera.main, which Driver.FreePoint and
		// CameraFor fall back on, resolves to it. Kit.Camera puts each camera at z -10.
		mainCamera = Kit.Camera ("Main Camera", 0, 0, 5, "MainCamera");
		hudCamera = Kit.Camera ("HUDCamera", 0, HudY, 5, "Untagged");
		// A camera with greater depth renders after those with less. The HUD draws over the play
		// field only while the main camera keeps a lower depth.
		hudCamera.depth = 1;
		Transform hud = hudCamera.transform;

		// The sky is a child of the main camera, so it moves with it. It is 48 by 28 units,
		// against a view 10 units tall from orthographic size 5.
		GameObject sky = Kit.Make ("Background", mainCamera.transform, 0, 0, 40);
		Kit.Art (sky, 48, 28);

		BuildTexts (hud);
		GameObject floor = BuildFloor ();
		GameObject ball = BuildHubble (floor.transform);

		// The controller is made after BuildHubble because it receives the hubble script at once.
		GameObject controllerGo = Kit.Make ("GameController", null, 0, 0);
		Kit.Sound (controllerGo, 1);
		controller = controllerGo.AddComponent<GameControllerScript> ();
		controller.hubbleScript = hubble;
		controller.audioHighScore = Kit.Clip ("HighScore", 1);
		Kit.Make ("GameSettings", null, 0, 0).AddComponent<GameSettingsScript> ();

		// The pitch is set on the returned source.
		Sound ("HubbleChargedSound", 1).pitch = .51f;
		Sound ("HubbleExplosionSound", 1);
		Sound ("PodlogaSound", 0.3f);

		BuildHud (hud, ball.transform, sky.transform);
		BuildBubbles (ball, floor.transform);
		BuildBackgrounds (ball.transform);
		BuildConstellations ();
		BuildEffects (ball.transform);

		// A 1 by 60 box at x -9.4 spans x -9.9 to -8.9 and y -30 to 30, left of the ball's start
		// at x -6. Its kinematic body keeps the box fixed in place.
		GameObject border = Kit.Make ("LeftBorder", null, -9.4f, 0);
		border.AddComponent<Rigidbody2D> ().isKinematic = true;
		border.AddComponent<BoxCollider2D> ().size = new Vector2 (1, 60);
		border.AddComponent<LeftBorderScript> ().gameControllerScript = controller;

		CameraScript follow = mainCamera.gameObject.AddComponent<CameraScript> ();
		follow.hubble = ball.transform;
		follow.podloga = floor.transform;
		hudCamera.gameObject.AddComponent<HUDCameraScript> ().hubble = ball.transform;

		// These links wait until here because matrixButton exists only after BuildHud.
		hubble.gameControllerScript = controller;
		hubble.matrixButtonScript = matrixButton;
		matrixButton.gameControllerScript = controller;
		bubblesGroup.gameControllerScript = controller;

		// BuildMenus already sets the restart, pause and high-score references. The lines below
		// only fill a field that is still null.
		BuildMenus ();

		// The menus' own objects that the play field's scripts hold, where the menus left them unset.
		GameObject restart = GameObject.Find ("BtnRestart");
		// GameObject.Find returns only active objects. BuildMenus deactivates the groups but not
		// BtnRestart or BtnPause, so both are found.
		if (restart != null) {
			RestartButtonScript restartScript = restart.GetComponent<RestartButtonScript> ();
			if (hubble.restartButtonScript == null) hubble.restartButtonScript = restartScript;
			if (matrixButton.restartButtonScript == null) matrixButton.restartButtonScript = restartScript;
		}
		GameObject pause = GameObject.Find ("BtnPause");
		if (pause != null && controller.pauseButton == null) controller.pauseButton = pause.GetComponent<PauseButtonScript> ();
		if (hubble.highScoreGroup == null) hubble.highScoreGroup = controller.highScoreGroup;
	}

	/// <summary>
	/// Kit.Sound names the clip after the object and sizes it at 44100 samples a second. For
	/// example, 0.3 s gives 13230 samples.
	/// </summary>
	static AudioSource Sound (string name, float seconds)
	{
		return Kit.Sound (Kit.Make (name, null, 0, 0), seconds);
	}

	/// <summary>A particle effect with its renderer; bursts start stopped.</summary>
	static ParticleSystem Effect (string name, Transform parent, float x, float y, bool playing = false)
	{
		// The effect has no emission settings beyond these. Only effects built with playing true
		// start at once; all get a 0.5 s particle lifetime.
		GameObject go = Kit.Make (name, parent, x, y);
		go.AddComponent<ParticleSystemRenderer> ();
		ParticleSystem ps = go.AddComponent<ParticleSystem> ();
		ps.playOnAwake = playing;
		ps.startLifetime = 0.5f;
		return ps;
	}

	static GameObject BuildFloor ()
	{
		// The floor is 400 wide at x 0, so it spans x -200 to 200.
		GameObject floor = Kit.Make ("Podloga", null, 0, FloorY);
		floor.tag = "Podloga";
		Kit.Art (floor, 400, 1);
		floor.AddComponent<Rigidbody2D> ().isKinematic = true;
		BoxCollider2D box = floor.AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (400, 1);
		box.sharedMaterial = new PhysicsMaterial2D { friction = 0.6f, bounciness = 0.3f };
		// This second material is only stored on the sticky script; the box keeps the first one.
		PodlogaStickyScript sticky = floor.AddComponent<PodlogaStickyScript> ();
		sticky.nyanCatMaterial = new PhysicsMaterial2D { friction = 0.2f, bounciness = 0.8f };
		return floor;
	}

	static GameObject BuildHubble (Transform floor)
	{
		// The ball starts at (-6, -3.5), sitting on the floor.
		GameObject ball = Kit.Make ("Hubble", null, -6, FloorY + 1);
		ball.tag = "Player";
		Kit.Art (ball, 1, 1);
		Rigidbody2D body = ball.AddComponent<Rigidbody2D> ();
		body.mass = 1;
		body.angularDrag = 0.005f;
		CircleCollider2D circle = ball.AddComponent<CircleCollider2D> ();
		circle.radius = 0.5f;
		circle.sharedMaterial = new PhysicsMaterial2D { friction = 0.4f, bounciness = 0.5f };
		// One texture instance serves as both the trail's texture and hubble.normalTexture.
		Texture2D normal = new Texture2D (1, 1);
		TrailRenderer trail = ball.AddComponent<TrailRenderer> ();
		trail.material = new Material ("Trail");
		trail.material.mainTexture = normal;
		ball.AddComponent<ParticleSystem> ();
		Kit.Sound (ball, 0.3f);

		hubble = ball.AddComponent<HubbleScriptC> ();
		hubble.podloga = floor;
		hubble.camera = mainCamera;
		hubble.initForce = 1200;
		hubble.normalTexture = normal;
		hubble.matrixTexture = new Texture2D (1, 1);
		hubble.nyanTexture = new Texture2D (1, 1);
		hubble.nyanSprite = Kit.Blank (1.6f, 1);

		// This child's HubbleYuppiScript is what BuildHud later finds with GetComponentInChildren.
		GameObject yuppi = Kit.Make ("HubbleYuppi", ball.transform, 0, 0);
		Kit.Sound (yuppi, 0.5f);
		HubbleYuppiScript yuppiScript = yuppi.AddComponent<HubbleYuppiScript> ();
		yuppiScript.yuppi1 = Kit.Clip ("Yuppi1", 0.5f);
		yuppiScript.yuppi2 = Kit.Clip ("Yuppi2", 0.5f);

		// Of the ball's effects, only BubbleGlow plays from the start.
		Effect ("BubbleGlow", ball.transform, 0, 0, true);
		Effect ("CFXM_MagicPoof", ball.transform, 0, 0).gameObject.AddComponent<ParticleSystemBlyskScript> ();
		Effect ("CFXM_Firework_WhiteMatrixOn", ball.transform, 0, 0);
		Effect ("CFXM_ElectricityBall", ball.transform, 0, 0).gameObject.AddComponent<CFX_AutoRotate> ().rotation = new Vector3 (0, 0, 180);
		Effect ("CFXM_Firework_Blue", ball.transform, 0, 0);
		Effect ("CFXM_Firework_Orange", ball.transform, 0, 0);
		return ball;
	}

	/// <summary>The HUD texts; built before the ball, whose Start resets the bonus text that BonusTextScript.Start finds.</summary>
	static void BuildTexts (Transform hud)
	{
		// The HUD camera sits at z -10. Children at local z 10 land at world z 0, ten units in
		// front of it.
		GameObject distance = Kit.Make ("DistanceText", hud, -4, 4.2f, 10);
		distance.tag = "Distance";
		Kit.Text (distance, "LIGHT YEARS: 0");

		GameObject bonus = Kit.Make ("BonusText", hud, 0, 2, 10);
		Kit.Text (bonus, "");
		// A zero scale keeps the bonus text invisible until something scales it up.
		bonus.transform.localScale = Vector3.zero;
		bonus.AddComponent<BonusTextScript> ();
		Effect ("CFXM_SmokeExplosionBonus", bonus.transform, 0, 0);
		Effect ("CFXM_Text_HS", bonus.transform, 0, 0);
	}

	static void BuildHud (Transform hud, Transform ball, Transform sky)
	{
		// The lenses at x ±8.4 are 10 tall, which matches the HUD view's 10-unit height.
		Kit.Art (Kit.Make ("LenseL", hud, -8.4f, 0, 10), 1, 10);
		Kit.Art (Kit.Make ("LenseR", hud, 8.4f, 0, 10), 1, 10);

		// Kit.Button places at local z 0, so the position is set again to add the HUD depth of 10.
		GameObject matrix = Kit.Button ("BtnMatrix", hud, -7.4f, -3.4f, 1.5f, 1.5f);
		matrix.transform.localPosition = new Vector3 (-7.4f, -3.4f, 10);
		Kit.Sound (matrix, 1).loop = true;
		GameObject ring = Kit.Make ("MatrixButtonRing", matrix.transform, 0, 0);
		Kit.Art (ring, 1.8f, 1.8f).enabled = false;
		ParticleSystem electricity = Effect ("CFXM_ElectricityBallMatrix", matrix.transform, 0, 0, true);
		electricity.gameObject.AddComponent<MatrixElectricityBallGlowScript> ();
		electricity.gameObject.AddComponent<CFX_AutoRotate> ().rotation = new Vector3 (0, 0, -90);
		// This glow is a child of the electricity effect. Its isInnerObject flag sets it apart
		// from the outer script on its parent.
		ParticleSystem glow = Effect ("BubbleGlowMatrix", electricity.transform, 0, 0, true);
		glow.gameObject.AddComponent<MatrixElectricityBallGlowScript> ().isInnerObject = true;
		Effect ("CFXM_Firework_BlueMatrix", matrix.transform, 0, 0);
		matrixButton = matrix.AddComponent<MatrixButtonScript> ();
		matrixButton.camera = hudCamera;
		matrixButton.hubble = ball;
		matrixButton.matrixButtonRing = ring.transform;
		matrixButton.background = sky;
		matrixButton.audioHeartBeat = Kit.Clip ("HeartBeat", 0.8f);
		ball.GetComponentInChildren<HubbleYuppiScript> ().matrixButtonScript = matrixButton;

		// Effect takes no z value, so the local position is set again with z 10.
		Effect ("CFXM_Firework_BlueRestart", hud, 7.4f, 4).transform.localPosition = new Vector3 (7.4f, 4, 10);
	}

	static void BuildBubbles (GameObject ball, Transform floor)
	{
		GameObject group = Kit.Make ("Bubbles", null, 0, 0);
		Kit.Sound (group, 0.3f);
		// The group's LineRenderer starts disabled.
		group.AddComponent<LineRenderer> ().enabled = false;
		bubblesGroup = group.AddComponent<BubblesGroupScript> ();
		bubblesGroup.camera = mainCamera;
		bubblesGroup.cameraHUD = hudCamera;
		bubblesGroup.podloga = floor;
		bubblesGroup.matrixButtonScript = matrixButton;
		bubblesGroup.spriteNormal = Kit.Blank (1, 1);
		bubblesGroup.spriteSelected = Kit.Blank (1, 1);
		bubblesGroup.audioPop1 = Kit.Clip ("Pop1", 0.2f);
		bubblesGroup.audioPop2 = Kit.Clip ("Pop2", 0.2f);
		bubblesGroup.audioPop3 = Kit.Clip ("Pop3", 0.2f);
		bubblesGroup.audioPop4 = Kit.Clip ("Pop4", 0.2f);
		// The bubbles sit 2.5 apart from x -3: i = 29 gives -3 + 72.5 = 69.5. The even, gold ones
		// fall at -3, 2, 7 and so on.
		for (int i = 0; i < 30; i++) {
			GameObject bubble = Kit.Make ("Bubble" + i, group.transform, -3 + i * 2.5f, FloorY + 1);
			SpriteRenderer art = Kit.Art (bubble, 1, 1);
			BubblesController controllerOfBubble = bubble.AddComponent<BubblesController> ();
			bubble.AddComponent<Rigidbody2D> ().mass = 1;
			CircleCollider2D circle = bubble.AddComponent<CircleCollider2D> ();
			circle.radius = 0.5f;
			circle.sharedMaterial = new PhysicsMaterial2D { friction = 0.4f, bounciness = 0.2f };
			// Every other bubble is gold, 5 units apart: the gold combo counts gold hits more than 3 units
			// apart with no other bubble between, and the recycled row keeps the pattern.
			if (i % 2 == 0) {
				controllerOfBubble.color = new Color (1, 0.85f, 0, 0.8f);
				Effect ("CFXM_Poof_Yellow", bubble.transform, 0, 0);
			}
			// Odd bubbles keep whatever colour BubblesController starts with, and the art copies
			// that.
			art.color = controllerOfBubble.color;
			// All 30 bubbles enter bubblesVisible in left-to-right order.
			bubblesGroup.bubblesVisible.Add (bubble.transform);
		}
		BubblesInfinite infinite = group.AddComponent<BubblesInfinite> ();
		infinite.isLooping = true;
		infinite.camera = mainCamera;
	}

	/// <summary>
	/// Three 20-wide parts at local x -20, 0 and 20 meet edge to edge, covering x -30 to 30 of the
	/// layer.
	/// </summary>
	static ScrollingScript Layer (string name, float y, float z, Transform ball)
	{
		GameObject layer = Kit.Make (name, null, 0, y, z);
		for (int i = 0; i < 3; i++) Kit.Art (Kit.Make (name + "Part" + i, layer.transform, -20 + i * 20, 0), 20, 6);
		ScrollingScript scrolling = layer.AddComponent<ScrollingScript> ();
		scrolling.hubble = ball;
		scrolling.mainCamera = mainCamera;
		scrolling.isLooping = true;
		return scrolling;
	}

	static void BuildBackgrounds (Transform ball)
	{
		// Each layer is 6 tall. Centred at y -6, 0 and 6, they stack with no gap from -9 to 9, all
		// at z 20.
		ScrollingScript middle = Layer ("BackgroundMiddle", 0, 20, ball);
		middle.topScript = Layer ("BackgroundTop", 6, 20, ball);
		middle.bottomScript = Layer ("BackgroundBottom", -6, 20, ball);
		middle.topScript.isTopOrBottom = true;
		middle.bottomScript.isTopOrBottom = true;

		// The stars sit at z 30, behind the z 20 layers, with parts 18 tall.
		GameObject stars = Kit.Make ("BackgroundStars", null, 0, 0, 30);
		for (int i = 0; i < 3; i++) Kit.Art (Kit.Make ("StarsPart" + i, stars.transform, -20 + i * 20, 0), 20, 18);
		ScrollingScriptStars starsScript = stars.AddComponent<ScrollingScriptStars> ();
		starsScript.hubble = ball;
		starsScript.mainCamera = mainCamera;
		starsScript.isLooping = true;
		starsScript.speed = new Vector2 (20, 0);

		// The parallax object gets the middle layer and the stars, not the top or bottom layers.
		ParallaxBgScript parallax = Kit.Make ("ParallaxBg", null, 0, 0).AddComponent<ParallaxBgScript> ();
		parallax.bg1 = middle.transform;
		parallax.bg2 = stars.transform;
		parallax.cameraMain = mainCamera;
	}

	static void BuildConstellations ()
	{
		// The 15 stars start with their art disabled, all at the group's origin.
		GameObject group = Kit.Make ("Constelations", null, 0, -1, 5);
		for (int i = 0; i < 15; i++) {
			GameObject star = Kit.Make ("Star" + i, group.transform, 0, 0);
			Kit.Art (star, 0.4f, 0.4f).enabled = false;
			star.AddComponent<SingleStarController> ();
		}
		group.AddComponent<ConstelationsScript> ().camera = mainCamera;
	}

	/// <summary>The floor's puff, and the launch burst that clears itself away once its particles end.</summary>
	static void BuildEffects (Transform ball)
	{
		// FloorY + 0.5 = -4 is the floor's top surface. This puff is built stopped.
		Effect ("CFXM_Poof", null, 0, FloorY + 0.5f);

		// The launch effects copy the ball's position at build time but are not parented to it, so
		// they stay where the ball started.
		GameObject launch = Kit.Make ("LaunchEffects", null, ball.position.x, ball.position.y);
		launch.AddComponent<CFX_AutodestructWhenNoChildren> ();
		ParticleSystem burst = Effect ("CFXM_LaunchBurst", launch.transform, 0, 0, true);
		burst.loop = false;
		burst.duration = 0.3f;
		burst.gameObject.AddComponent<CFX_AutoDestructShuriken> ();
		burst.gameObject.AddComponent<CFX_ShurikenThreadFix> ();
		// The random rotation ranges from 0 to 360 degrees about z only.
		CFX_Demo_RandomDir dir = burst.gameObject.AddComponent<CFX_Demo_RandomDir> ();
		dir.min = Vector3.zero;
		dir.max = new Vector3 (0, 0, 360);
		ParticleSystem sparks = Effect ("CFXM_LaunchSparks", burst.transform, 0, 0, true);
		sparks.loop = false;
		sparks.duration = 0.3f;
		CFX_Demo_RandomDirectionTranslate drift = sparks.gameObject.AddComponent<CFX_Demo_RandomDirectionTranslate> ();
		drift.speed = 2;
		drift.axis = new Vector3 (1, 1, 0);
		ParticleSystem glow = Effect ("CFXM_LaunchGlow", burst.transform, 0, 0, true);
		glow.loop = false;
		glow.duration = 0.3f;
		glow.gameObject.AddComponent<CFX_Demo_RotateCamera> ().rotationCenter = ball;
	}
}
