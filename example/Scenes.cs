/*
 * Builds every scene the game can load, through Engine's registration calls. Each menu name and
 * each of the 450 level names (three modes × three worlds × 50 levels) is mapped to a builder. The
 * same names, in that order, become the build order, so a scene's index is its loaded level
 * number. Every builder starts with Managers, which makes the shared service objects. Level then
 * adds one fixed layout: player, three droplets, gate, girlfriend, cameras, HUD and canvas panels,
 * wired to each other by field assignments. HoldTouchOn and Tap act as the player by feeding
 * touches to the engine frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host's part: what Unity's scene files and prefabs would hold, built from GameObjects with the
/// tags, names, children and components the game's scripts look up. Art is blank placeholders.</summary>
public static class Scenes
{
	/// <summary>
	/// These scenes hold only the managers. They come first in the build order, so MainMenu is
	/// index 0 and circlelevel1scene-r is index 7.
	/// </summary>
	public static readonly string[] Menus = { "MainMenu", "DifficultyScene", "WorldSelection", "CircleWorldLevelSelection", "SquareWorldLevelSelection", "TriangleWorldLevelSelection", "tutorial" };

	/// <summary>The achievement names the scripts report.</summary>
	public static readonly string[] Achievements = { "CompleteCircleWorld", "CompleteSquareWorld", "CompleteTriangleWorld", "CompleteStory",
		"CompleteNightmareLevels", "CompleteUltraNightmareLevels", "RemoveAds", "BuyLifes", "GetFreeLife", "CompleteCircle10Levels",
		"CompleteCircle25Levels", "CompleteSquare10Levels", "CompleteSquare25Levels", "CompleteTriangle10Levels", "CompleteTriangle25Levels",
		"com.welverio.dropletjourney.play50circlelevels", "com.welverio.dropletjourney.play50squarelevels", "com.welverio.dropletjourney.play50trianglelevels",
		"com.welverio.dropletjourney.play50nightmarecirclelevels", "com.welverio.dropletjourney.play50nightmaresquarelevels",
		"com.welverio.dropletjourney.play50nightmaretrianglelevels", "com.welverio.dropletjourney.play50ultranightmarecirclelevels",
		"com.welverio.dropletjourney.play50ultranightmaresquarelevels" };

	/// <summary>Registers the menus and the level scenes, all in the build order (menus, then Normal, Nightmare and Ultra
	/// levels), and the prefabs the scripts load from Resources.</summary>
	public static void Register()
	{
		List<string> buildOrder = new List<string>(Menus);
		// The lambda drops the SceneManager that Managers returns; a menu needs nothing more from
		// it.
		foreach (string menu in Menus) Engine.AddScene(menu, () => Managers());
		foreach (string mode in new[] { "", "n", "un" })
			foreach (string world in new[] { "circle", "square", "triangle" })
				for (int k = 1; k <= 50; k++)
				{
					// A C# for loop shares one k across all iterations, so each lambda would see
					// 51 if it captured k. Copying k into level gives each builder its own number.
					int level = k;
					// Example: mode "n", world "square", k 3 gives "nsquarelevel3scene-r", at
					// build index 7 + 150 + 50 + 2 = 209. Only the level number reaches Level, so
					// every mode and world gets the same layout.
					string scene = mode + world + "level" + k + "scene-r";
					buildOrder.Add(scene);
					Engine.AddScene(scene, () => Level(level));
				}
		// This replaces any earlier list, so the position in buildOrder is the only source of a
		// scene's index.
		Engine.SetBuildOrder(buildOrder.ToArray());
		// Each resource path maps to a prefab made outside the scene. Its scripts get no lifecycle
		// until a copy is instantiated.
		Engine.AddResource("tap blip", Prefab("tap blip", typeof(SpriteRenderer)));
		Engine.AddResource("ColliderWalls/colliderwallprefab", Prefab("colliderwall", typeof(SpriteRenderer)));
		Engine.AddResource("gameassets/obstaclesprefabs/deathparticles", Prefab("deathparticles", typeof(ParticleSystem)));
		Engine.AddResource("gameassets/obstaclesprefabs/dotcatchingsplash", Prefab("dotcatchingsplash", typeof(ParticleSystem)));
		Engine.AddResource("Prefabs/reworked/TriangleWorld/Teleportation/EnteringParticles", Prefab("EnteringParticles", typeof(ParticleSystem)));
		Engine.AddResource("Prefabs/reworked/TriangleWorld/Teleportation/ExitingParticles", Prefab("ExitingParticles", typeof(ParticleSystem)));
		// Audio clips are registered as plain objects, not prefabs.
		Engine.AddResource("Cached Audio/UITap", new AudioClip { name = "UITap" });
		Engine.AddResource("Cached Audio/exit gate open choice 2", new AudioClip { name = "exit gate open choice 2" });
	}

	/// <summary>
	/// The components are added inside MakePrefab, so the object is kept out of scene searches and
	/// its scripts are not woken.
	/// </summary>
	public static GameObject Prefab(string name, params Type[] components) => Engine.MakePrefab(name, go => { foreach (Type t in components) go.AddComponent(t); });

	public static GameObject Make(string name, Transform parent = null, string tag = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		// Passing false to SetParent keeps the local values rather than the world ones, so At and
		// later localPosition calls place the child relative to its parent.
		if (parent != null) go.transform.SetParent(parent, false);
		if (tag != null) go.tag = tag;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Sets the local position with z 0 and a uniform scale, then returns the object for chaining.
	/// Because scale defaults to 1, any non-uniform scale must be set after calling this, as the
	/// exit gate does.
	/// </summary>
	public static GameObject At(this GameObject go, float x, float y, float scale = 1f)
	{
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localScale = new Vector3(scale, scale, scale);
		return go;
	}

	/// <summary>The lives panel prefab (tag LifePanel): child 0 the lives display, child 2 the no-lives popup.</summary>
	public static GameObject LivesPanelPrefab() => Engine.MakePrefab("LifePanel", panel =>
	{
		// The order of the Make calls fixes the child indices: Lives is 0, BuyLives 1 and
		// NoLivesPopup 2, and the popup starts inactive.
		panel.tag = "LifePanel";
		GameObject display = Make("Lives", panel.transform);
		Make("BuyLives", panel.transform);
		Make("NoLivesPopup", panel.transform).SetActive(false);
		panel.AddComponent<SingleLifeInstance>();
		LifeObjects lives = panel.AddComponent<LifeObjects>();
		// Each of the four arrays holds two entries in the same order: the plain-named element
		// first, then its Menu-named twin.
		lives.Lifes = new[] { Make("LivesText", display.transform, null, typeof(Text)).GetComponent<Text>(), Make("MenuLivesText", display.transform, null, typeof(Text)).GetComponent<Text>() };
		lives.lifeTimer = new[] { Make("TimerText", display.transform, null, typeof(Text)).GetComponent<Text>(), Make("MenuTimerText", display.transform, null, typeof(Text)).GetComponent<Text>() };
		lives.heartImage = new[] { Make("Heart", display.transform), Make("MenuHeart", display.transform) };
		lives.particle = new[] { Make("LifeParticles", display.transform, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>(), Make("MenuLifeParticles", display.transform, null, typeof(ParticleSystem)).GetComponent<ParticleSystem>() };
	});

	/// <summary>What every scene holds: the scene manager, the game services plugin, analytics (its handler and
	/// tracker kept from the first scene), the audio manager and the lives panel (made once from its prefab by
	/// SingleInstance and kept).</summary>
	public static SceneManager Managers()
	{
		// Managers runs once per scene build, so each scene makes its own copy of every service
		// object here.
		GameObject social = Make("TeensySocialManager");
		TeensySocialManager plugin = social.AddComponent<TeensySocialManager>();
		plugin.InappItems = new[] {
			new StoreItem { itemName = "Remove Ads", itemSKU = "com.welverio.dropletjourney.removeads" },
			new StoreItem { itemName = "Full Lifes", itemSKU = "com.welverio.dropletjourney.fulllifes", isConsumeable = true } };
		plugin.AndroidLeaderboardID = "dropletjourney.levels";
		plugin.Base64EncodedPublicKey = "PUBLIC-KEY";
		plugin.EnablePlayGameServices = true;
		// Each achievement's android ID is its name with "android." in front, for example
		// "RemoveAds" becomes "android.RemoveAds".
		plugin.Achievements = Array.ConvertAll(Achievements, name => new TeensyAchievement { Name = name, androidID = "android." + name });
		Make("GAv3", null, null, typeof(GoogleAnalyticsV3), typeof(AnalyticsHandler));
		AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
		audio.uiTapClip = new AudioClip { name = "UITap" };
		audio.uiAnimationsClip = new AudioClip { name = "UIAnimations" };
		audio.normalModeMusic = new AudioClip { name = "NormalMode" };
		audio.nightmareModeMusic = new AudioClip { name = "NightmareMode" };
		audio.ultraNightmareModeMusic = new AudioClip { name = "UltraNightmareMode" };
		// The spawner is given a freshly built lives-panel prefab in every scene.
		Make("LifePanelSpawner", null, null, typeof(SingleInstance)).GetComponent<SingleInstance>().prefab = LivesPanelPrefab();
		// The SceneManager is made last and returned, so that Level can hand it the game-over
		// panel.
		return Make("SceneManager", null, null, typeof(SceneManager)).GetComponent<SceneManager>();
	}

	static GameObject Panel(string name, Transform canvas, bool active)
	{
		// Children are made in a fixed order: three image buttons named like "PausePanel Button0",
		// then "Text" at index 3. Program reads "PausePanel/Text" by that name.
		GameObject panel = Make(name, canvas, null, typeof(RectTransform), typeof(Animator), typeof(AudioSource));
		for (int i = 0; i < 3; i++) Make(name + " Button" + i, panel.transform, null, typeof(Image));
		Make("Text", panel.transform, null, typeof(Text));
		// The active flag is applied only after the children exist. A panel made inactive keeps
		// scripts added later asleep until it is first shown.
		panel.SetActive(active);
		return panel;
	}

	static GameObject arrowPrefab;

	/// <summary>A droplet to catch: a trigger parent with InstantiateArrow (its edge arrow), the trigger child
	/// "yellow" with Droplets, and its "Water" particles.</summary>
	public static GameObject Droplet(string name, float x, float y)
	{
		// The arrow prefab is made on first use and then shared by every droplet in this and every
		// later scene.
		if (!arrowPrefab) arrowPrefab = Prefab("Arrow", typeof(SpriteRenderer), typeof(arrowscript));
		// The outer trigger has no parent, so its local position is its world position.
		GameObject droplet = Make(name, null, null, typeof(SphereCollider)).At(x, y);
		droplet.GetComponent<Collider>().isTrigger = true;
		droplet.AddComponent<InstantiateArrow>().arrow = arrowPrefab;
		// "yellow" is made before "Water", so it is child 0. Program takes child 0 of each
		// "DropletN" and waits for that object to be destroyed.
		GameObject yellow = Make("yellow", droplet.transform, null, typeof(SphereCollider), typeof(SpriteRenderer)).At(0f, 0f);
		yellow.GetComponent<Collider>().isTrigger = true;
		yellow.AddComponent<Droplets>();
		Make("Water", droplet.transform, null, typeof(ParticleSystem));
		return droplet;
	}

	/// <summary>A Circle-world level: the droplet at the origin, three droplets to catch, the exit gate and
	/// the girlfriend behind it, the cameras, the HUD and the panels.</summary>
	public static void Level(int levelno)
	{
		SceneManager manager = Managers();
		GameObject mainGame = Make("maingameobj", null, "maingameobj");
		GameObject player = Make("Player", null, "Player", typeof(Rigidbody), typeof(SphereCollider), typeof(SpriteRenderer), typeof(TrailRenderer), typeof(AudioSource), typeof(AudioSource));
		player.AddComponent<PlayerControllerM>().deadSplash = Prefab("deadSplash", typeof(SpriteRenderer));

		// The droplets sit at (8, 4), (16, 0) and (8, -4), all to the right of the player, who
		// starts at the origin.
		float[,] dropletPlaces = { { 8f, 4f }, { 16f, 0f }, { 8f, -4f } };
		for (int i = 0; i < 3; i++) Droplet("Droplet" + (i + 1), dropletPlaces[i, 0], dropletPlaces[i, 1]);
		// The gate is tagged "exit" for lookups by tag. Its 3×1 scale is set after At, because At
		// resets scale to 1.
		GameObject gate = Make("ExitGate", null, "exit", typeof(SphereCollider), typeof(SpriteRenderer), typeof(deleteobject)).At(-12f, 0f);
		gate.transform.localScale = new Vector3(3f, 1f, 1f);
		GameObject gfParent = Make("gfparent", null, "gfparent").At(-20f, 0f);
		GameObject girlfriend = Make("gameender", gfParent.transform, "gameender", typeof(SphereCollider), typeof(SpriteRenderer)).At(0f, 0f);
		girlfriend.GetComponent<Collider>().isTrigger = true;
		// The girlfriend is a trigger that starts inactive under gfparent at (-20, 0), behind the
		// gate at -12. Program checks her activeSelf once the gate is opening.
		girlfriend.SetActive(false);

		GameObject cam = Make("Main Camera", null, "MainCamera", typeof(Camera));
		// The edge markers below sit at local z 10. With the camera at z -10, that puts them in
		// the world plane z 0.
		cam.transform.position = new Vector3(0f, 0f, -10f);
		followtheplayer follow = cam.AddComponent<followtheplayer>();
		string[] edges = { "Left", "Right", "Top", "Down" };
		Vector3[] edgePlaces = { new Vector3(-17f, 0f, 10f), new Vector3(17f, 0f, 10f), new Vector3(0f, 9f, 10f), new Vector3(0f, -9f, 10f) };
		for (int i = 0; i < 4; i++) Make(edges[i], cam.transform).transform.localPosition = edgePlaces[i];
		// The follow limits are at x ±40 and y ±30, while the screen-edge markers sit at ±17 and
		// ±9 around the camera.
		follow.leftLimit = Make("LeftLimit").At(-40f, 0f).transform;
		follow.rightLimit = Make("RightLimit").At(40f, 0f).transform;
		follow.topLimit = Make("TopLimit").At(0f, 30f).transform;
		follow.bottomLimit = Make("BottomLimit").At(0f, -30f).transform;
		// One "borders"-tagged object is made for each of the four edges, each told which edge it
		// stands for.
		foreach (CameraSidesScript.ScreenEdge edge in new[] { CameraSidesScript.ScreenEdge.LEFT, CameraSidesScript.ScreenEdge.RIGHT, CameraSidesScript.ScreenEdge.TOP, CameraSidesScript.ScreenEdge.BOTTOM })
			Make("border " + edge, null, "borders").AddComponent<CameraSidesScript>().screenEdge = edge;

		GameObject uiCam = Make("UICam", null, "UICam", typeof(Camera));
		// The UI camera sits at x 1000, well away from the play area. The pause button's local (8,
		// 4, 10) puts it at world (1008, 4, 0).
		uiCam.transform.position = new Vector3(1000f, 0f, -10f);
		GameObject paused = Make("paused", uiCam.transform, null, typeof(SphereCollider), typeof(SpriteRenderer)).At(8f, 4f);
		// This replaces the z 0 that At set, so the button lies in the UI camera's view plane.
		paused.transform.localPosition = new Vector3(8f, 4f, 10f);
		checkforpausetap pauseTap = paused.AddComponent<checkforpausetap>();
		pauseTap.mycam = uiCam.GetComponent<Camera>();
		for (int i = 2; i <= 4; i++) Make("circle-" + i, uiCam.transform, null, typeof(Animator));
		GameObject remaining = Make("Droplets Remaining", uiCam.transform, null, typeof(SpriteRenderer));
		remaining.AddComponent<RemainingDropletsUiScript>().remainingPrefab = Prefab("remaining drop", typeof(SpriteRenderer), typeof(Rigidbody2D));

		GameObject canvas = Make("mainCanvas", null, "mainCanvas", typeof(RectTransform));
		GameObject countdown = Make("Countdown", canvas.transform, null, typeof(Image));
		GameObject countText = Make("CountdownText", countdown.transform, null, typeof(Text), typeof(AudioSource), typeof(StartGameScript));
		Text levelText = Make("LevelText", canvas.transform, null, typeof(Text)).GetComponent<Text>();
		// Canvas children so far are Countdown at 0 and LevelText at 1, so UI2 to UI5 take indices
		// 2 to 5. The four panels that follow take 6 to 9.
		for (int i = 2; i < 6; i++) Make("UI" + i, canvas.transform);
		GameObject pausePanel = Panel("PausePanel", canvas.transform, false);
		GameObject lost = Panel("DropletLost", canvas.transform, false);
		GameObject clear = Panel("Level Clear Panel", canvas.transform, false);
		GameObject start = Panel("LevelStartPanel", canvas.transform, true);
		foreach (GameObject p in new[] { pausePanel, lost, clear, start })
		{
			// All four panels share the same references, and gameoverUI is the DropletLost panel
			// for every one. Only LevelStartPanel is active, so its script wakes when the build
			// ends; the others wake when they are first shown.
			EnableChildren panel = p.AddComponent<EnableChildren>();
			panel.sGS = countText.GetComponent<StartGameScript>();
			panel.pauseButton = paused;
			panel.gameoverUI = lost.transform;
		}
		pauseTap.pausescreen = pausePanel.transform;
		follow.pauseButton = paused;

		// The scene build defers Awake until the builder returns, so fields set after AddComponent
		// here are already in place when Awake runs.
		maingamescript level = mainGame.AddComponent<maingamescript>();
		level.levelno = levelno;
		level.levelStartText = levelText.gameObject;
		level.winParts = Prefab("winParts", typeof(ParticleSystem), typeof(AudioSource));
		// The SceneManager's game-over screen is the same DropletLost panel the EnableChildren
		// scripts use.
		manager.gameOverScreen = lost;
	}

	/// <summary>The player's part: holds a touch on where the target shows on screen, following it as the
	/// camera moves, until done() or the time runs out; then lifts the finger. Returns whether done() held.</summary>
	public static bool HoldTouchOn(Transform target, Func<bool> done, float seconds = 10f)
	{
		// The first frame sends Began and each later one Stationary, aiming at the target's
		// current screen point. With the default 10 seconds the loop runs at most 600 frames.
		// done() is checked before each frame, so if it already holds, only Ended is sent.
		TouchPhase phase = TouchPhase.Began;
		// This first value is used only when the loop never runs, so that Ended still has a
		// position.
		Vector2 at = Camera.main.WorldToScreenPoint(target.position);
		for (int frame = 0; frame < seconds * 60f && !done(); frame++)
		{
			at = Camera.main.WorldToScreenPoint(target.position);
			Engine.Touch(0, at, phase);
			phase = TouchPhase.Stationary;
			Engine.Frame();
		}
		// Ended is sent at the last position, and one more frame runs so scripts see the lift
		// before done() is read for the result.
		Engine.Touch(0, at, TouchPhase.Ended);
		Engine.Frame();
		return done();
	}

	/// <summary>A tap (a touch that begins and ends) at a screen point.</summary>
	public static void Tap(Vector2 screenPoint)
	{
		// A tap takes two frames: one with Began and one with Ended at the same point.
		Engine.Touch(0, screenPoint, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(0, screenPoint, TouchPhase.Ended);
		Engine.Frame();
	}
}
