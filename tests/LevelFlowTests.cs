/*
 * Drives levels through their public methods and simulated touches to check how play moves on:
 * restarting, going to the next level or a menu, unlocking worlds and achievements on clearing,
 * losing hearts to obstacles, and pausing. Each test starts from Game.Reset and loads a level with
 * the difficulty and world prefs set as the selection would set them. It then acts and reads back
 * the loaded scene name, PlayerPrefs, static fields and logged Android calls. A scene load asked
 * for by a call only shows after Engine.Frame or Engine.Run, so one of these sits between each
 * action and its asserts.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

/// <summary>Leaving a level, hitting obstacles, pausing and resuming.</summary>
public class LevelFlowTests
{
	/// <summary>
	/// Looked up by name on each use, so after a reload it returns the new scene's object. A
	/// reference kept from before tests false once that object is destroyed, which is how the tests
	/// tell a reload from staying put.
	/// </summary>
	static GameObject Main => GameObject.Find("maingameobj");

	[Fact]
	public void LeavingALevelRestartsOrGoesToTheMenu()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject before = Main;
		// With the ad timer below zero, restartlevel is expected to put it back to 60 and leave a
		// Chartboost interstitial cached.
		LifeObjects.timeToShowAd = -1;
		before.GetComponent<maingamescript>().restartlevel();
		Assert.Equal(60, LifeObjects.timeToShowAd);
		Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
		Engine.Frame();
		Assert.False(before);
		Assert.Equal("circlelevel2scene-r", Application.loadedLevelName);

		before = Main;
		// With no lives, restarting from the droplet-lost panel keeps the scene and shows the life
		// panel's third child; with 3 lives the same call reloads.
		LifeScript.lifes = 0;
		Game.Find<EnableChildren>("mainCanvas/DropletLost").restartLevel();
		Engine.Frame();
		Assert.True(before);
		Assert.True(GameObject.FindGameObjectWithTag("LifePanel").transform.GetChild(2).gameObject.activeSelf);
		LifeScript.lifes = 3;
		Game.Find<EnableChildren>("mainCanvas/DropletLost").restartLevel();
		Engine.Frame();
		Assert.False(before);

		Game.Find<EnableChildren>("mainCanvas/Level Clear Panel").showMenu();
		Engine.Frame();
		Assert.Equal("WorldSelection", Application.loadedLevelName);
		GlobalStaticVars.loadLevel(3);
		Engine.Frame();
		Assert.Equal(Scenes.Menus[3], Application.loadedLevelName);
		Engine.LoadScene("circlelevel4scene-r");
		// From level 4 the next-level button loads level 5, and a levelsunlocked count of 60,
		// already past the next level, is not lowered.
		PlayerPrefs.SetInt("levelsunlocked", 60);
		new GameObject("next").AddComponent<playnextlevelscript>().startnextlevel();
		Engine.Frame();
		Assert.Equal("circlelevel5scene-r", Application.loadedLevelName);
		Assert.Equal(60, PlayerPrefs.GetInt("levelsunlocked"));
		new GameObject("control").AddComponent<SceneControl>().LoadScene("MainMenu");
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Each row gives difficulty, world, level, the scene expected next, a pref with its expected
	/// value, and an achievement or null. Below level 50 play goes on in the same world, e.g. (1,
	/// 2, 7) loads nsquarelevel8scene-r. Level 50 leads to the next world's level 1: Normal sets
	/// CurrentWorld, Nightmare sets UnlockedWorld to 4 or 5, and Ultra circle sets UnlockedWorld to
	/// 6 while Ultra square sets unCurrentWorld to 3. Level 50 of the last world loads the mode's
	/// ending, and after Normal or Nightmare it raises GameDifficulty to 1 or 2.
	/// </summary>
	[Theory]
	[InlineData(0, 1, 2, "circlelevel3scene-r", "", 0, null)]
	[InlineData(0, 1, 50, "squarelevel1scene-r", "CurrentWorld", 2, "CompleteCircleWorld")]
	[InlineData(0, 2, 50, "trianglelevel1scene-r", "CurrentWorld", 3, "CompleteSquareWorld")]
	[InlineData(0, 3, 50, "NormalModeEnding", "GameDifficulty", 1, "CompleteStory")]
	[InlineData(1, 2, 7, "nsquarelevel8scene-r", "", 0, null)]
	[InlineData(1, 1, 50, "nsquarelevel1scene-r", "UnlockedWorld", 4, null)]
	[InlineData(1, 2, 50, "ntrianglelevel1scene-r", "UnlockedWorld", 5, null)]
	[InlineData(1, 3, 50, "NightmareModeEnding", "GameDifficulty", 2, "CompleteNightmareLevels")]
	[InlineData(2, 3, 9, "untrianglelevel10scene-r", "", 0, null)]
	[InlineData(2, 1, 50, "unsquarelevel1scene-r", "UnlockedWorld", 6, null)]
	[InlineData(2, 2, 50, "untrianglelevel1scene-r", "unCurrentWorld", 3, null)]
	[InlineData(2, 3, 50, "UltraNightmareModeEnding", "", 0, "CompleteUltraNightmareLevels")]
	public void NextLevelFollowsDifficultyAndWorld(int difficulty, int world, int level, string next, string pref, int value, string achievement)
	{
		Game.Reset();
		// The ending scenes can only be loaded once they are in the build order, so they are
		// appended to it.
		Game.AddToBuildOrder("NormalModeEnding", "NightmareModeEnding", "UltraNightmareModeEnding");
		string[] worlds = { "", "circle", "square", "triangle" };
		Game.LoadLevel(new[] { "", "n", "un" }[difficulty] + worlds[world] + "level" + level + "scene-r", difficulty, world);
		Main.GetComponent<maingamescript>().startNextLevel();
		Engine.Frame();
		Assert.Equal(next, Application.loadedLevelName);
		Assert.Equal(value, PlayerPrefs.GetInt(pref));
		if (achievement != null) Assert.True(Game.Called("UnlockAchievement", "android." + achievement));
	}

	[Fact]
	public void ClearingNightmareCircleAfterNormalOpensNightmareSquare()
	{
		Game.Reset();
		// All three Normal worlds are done and GameDifficulty is 1, as after finishing Normal.
		// Nightmare circle is at 50, and that level is cleared by play before the next one is
		// asked for.
		foreach (string world in new[] { "Circle", "Square", "Triangle" }) PlayerPrefs.SetInt(world + "WorldLevelsUnlocked", 50);
		PlayerPrefs.SetInt("GameDifficulty", 1);
		PlayerPrefs.SetInt("nCircleWorldLevelsUnlocked", 50);
		Game.LoadLevel("ncirclelevel50scene-r", 1, 1);
		Game.ClearLevel();
		Main.GetComponent<maingamescript>().startNextLevel();
		Engine.Frame();
		Assert.Equal("nsquarelevel1scene-r", Application.loadedLevelName);
		Assert.Equal(4, PlayerPrefs.GetInt("UnlockedWorld"));

		// Registering the world selection now makes showMenu land on the scene built by
		// MenuScenes.WorldSelection. There the Square world's Lock must be hidden, since
		// UnlockedWorld is 4.
		Engine.AddScene("WorldSelection", MenuScenes.WorldSelection);
		Game.Find<EnableChildren>("mainCanvas/Level Clear Panel").showMenu();
		Engine.Frame();
		Assert.False(GameObject.Find("Level_Square").transform.Find("Lock").gameObject.activeSelf);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(50, true)]
	public void NightmareTriangleReportsItsFiftyLevelsAchievementOnlyAtLevelFifty(int level, bool reported)
	{
		Game.Reset();
		// The unlocked count equals the level, so the cleared level is the furthest one reached.
		PlayerPrefs.SetInt("nTriangleWorldLevelsUnlocked", level);
		Game.LoadLevel("ntrianglelevel" + level + "scene-r", 1, 3);
		Game.ClearLevel();
		Assert.True(Game.Find<Transform>("mainCanvas/Level Clear Panel").gameObject.activeSelf);
		Assert.Equal(reported, Game.Called("UnlockAchievement", "android.com.welverio.dropletjourney.play50nightmaretrianglelevels"));
	}

	[Theory]
	[InlineData(0, "trianglelevel50scene-r", "nCircleWorldLevelsUnlocked")]
	[InlineData(1, "ntrianglelevel50scene-r", "unCircleWorldLevelsUnlocked")]
	public void ReplayingAModesLastLevelKeepsTheProgressBeyondIt(int difficulty, string scene, string nextModeLevels)
	{
		Game.Reset();
		// GameDifficulty 2 and the next mode's circle at 12 stand for progress past this mode.
		// Clearing this mode's last level again must leave both values as they were.
		PlayerPrefs.SetInt("GameDifficulty", 2);
		PlayerPrefs.SetInt(nextModeLevels, 12);
		Game.LoadLevel(scene, difficulty, 3);
		Game.ClearLevel();
		Assert.True(Game.Find<Transform>("mainCanvas/Level Clear Panel").gameObject.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("GameDifficulty"));
		Assert.Equal(12, PlayerPrefs.GetInt(nextModeLevels));
	}

	[Fact]
	public void HittingObstaclesCostsHeartsUntilTheDropletIsLost()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		PlayerControllerM player = Game.Play();
		followtheplayer cam = Camera.main.GetComponent<followtheplayer>();
		int deaths = 0;
		// onPlayerDead is static, so the counter is removed in finally; if it stayed attached it
		// would go on counting in later tests of the same run.
		PlayerControllerM.PlayerDead counted = () => deaths++;
		PlayerControllerM.onPlayerDead += counted;
		try
		{
			// Rubble tagged SimpleRubble lies below the player's start and an untagged rock lies
			// above it.
			GameObject rubble = Scenes.Make("rubble", null, "SimpleRubble", typeof(SphereCollider)).At(0f, -6f);
			GameObject rock = Scenes.Make("rock", null, null, typeof(SphereCollider)).At(0f, 6f);
			maingamescript level = Main.GetComponent<maingamescript>();
			// HoldTouchOn gives false when its condition is still unmet after 1.5 s, so steering
			// into the rubble did not kill the droplet.
			Assert.False(Scenes.HoldTouchOn(rubble.transform, () => deaths > 0, 1.5f));

			string[] hearts = { "circle-2", "circle-3", "circle-4" };
			for (int hit = 1; hit <= 3; hit++)
			{
				// blackHoleNo is set to 2 before each hit and read as 1 after it.
				level.blackHoleNo = 2;
				Assert.True(Scenes.HoldTouchOn(rock.transform, () => deaths == hit));
				// Hearts go from circle-2 on the first hit to circle-4 on the third, each through
				// its animator's removehealth flag.
				Assert.True(Game.Find<Animator>("UICam/" + hearts[hit - 1]).GetBool("removehealth"));
				Assert.Equal(1, level.blackHoleNo);
				Assert.Equal(hit, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "deadSplash(Clone)"));
				Assert.False(cam.setcam);
				// Before the last heart, the droplet is put back at the origin, and the camera,
				// which stops following at each hit, follows again within 2.1 s.
				if (hit < 3)
				{
					Assert.Equal(Vector3.zero, player.transform.position);
					Engine.Run(2.1f);
					Assert.True(cam.setcam);
				}
			}
			// Losing the third heart opens the droplet-lost panel and marks the player dead in
			// both LifeScript and the camera script.
			Assert.True(Game.Find<Transform>("mainCanvas/DropletLost").gameObject.activeSelf);
			Assert.True(LifeScript.PlayerDead);
			Assert.True(cam.playerdead);
			Assert.Empty(Engine.Exceptions);
		}
		finally { PlayerControllerM.onPlayerDead -= counted; }
	}

	[Fact]
	public void PausingStopsEverythingAndResumingGoesOn()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject enemy = Scenes.Make("mover", null, null, typeof(Rigidbody), typeof(TrailRenderer), typeof(AudioSource)).At(0f, 40f);
		Scenes.Make("spark", enemy.transform, null, typeof(ParticleSystem));
		enemy.AddComponent<movingEnemyScript>().speedofenemy = 6f;
		Animator waving = Scenes.Make("waving", null, null, typeof(Animator), typeof(AnimatorPause)).GetComponent<Animator>();
		PlayerControllerM player = Game.Play();
		Rigidbody body = player.GetComponent<Rigidbody>(), enemyBody = enemy.GetComponent<Rigidbody>();
		Vector3 moving = body.velocity, enemyMoving = enemyBody.velocity;
		// The HUD droplets are the children of Droplets Remaining; their velocities are kept so
		// they can be compared after resuming.
		Rigidbody2D[] hudDrops = Game.Find<Transform>("UICam/Droplets Remaining").Cast<Transform>().Select(t => t.GetComponent<Rigidbody2D>()).ToArray();
		Vector2[] hudMoving = hudDrops.Select(d => d.velocity).ToArray();
		Assert.Equal(10f, moving.magnitude, 3);

		Camera uiCam = GameObject.FindGameObjectWithTag("UICam").GetComponent<Camera>();
		// The pause icon is tapped at its screen point as seen by the UI camera.
		Scenes.Tap(uiCam.WorldToScreenPoint(Game.Find<Transform>("UICam/paused").position));
		GameObject pausePanel = Game.Find<Transform>("mainCanvas/PausePanel").gameObject;
		Assert.True(pausePanel.activeSelf);
		Assert.True(pausePanel.GetComponent<Animator>().GetBool("EnableUI"));
		Assert.True(GlobalStaticVars.isPaused);
		Assert.Equal(Vector3.zero, body.velocity);
		Assert.Equal(Vector3.zero, enemyBody.velocity);
		Assert.Equal(0f, waving.speed);
		Vector3 still = player.transform.position;
		Engine.Run(1f);
		Assert.Equal(still, player.transform.position);

		pausePanel.GetComponent<EnableChildren>().unPauseGame();
		// Resuming waits out a delay: the game is still paused after 2 s and running again by 3.1
		// s, with every velocity and the animator speed as they were before the pause.
		Engine.Run(2f);
		Assert.True(GlobalStaticVars.isPaused);
		Engine.Run(1.1f);
		Assert.False(GlobalStaticVars.isPaused);
		Assert.Equal(moving, body.velocity);
		Assert.Equal(enemyMoving, enemyBody.velocity);
		Assert.Equal(hudMoving, hudDrops.Select(d => d.velocity));
		Assert.Equal(1f, waving.speed);
		Assert.Empty(Engine.Exceptions);
	}
}
