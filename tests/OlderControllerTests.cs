/*
 * Drives the older ball controller, two backup level scripts and two menu tap scripts through
 * built scenes, and checks what each one visibly changes. BallLevel builds the ball scene when a
 * test loads it by name and stores the player's controller in the static ball field, which the
 * ball tests then read. Hold feeds one finger through its began, stationary and ended phases, one
 * frame each, to steer by holding a side of the screen. The backup-script theory builds its own
 * level, sets the script's fields by reflection, and checks the unlock saved on clearing and the
 * scene loaded next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The older ball controller, the backup level scripts and the menu taps.</summary>
public class OlderControllerTests
{
	/// <summary>
	/// Assigned only inside BallLevel, so it points at the current scene's controller only after
	/// LoadScene has built that scene.
	/// </summary>
	static controltheball ball;

	/// <summary>A level built for the older ball: its texts, hearts, three balls to catch in a row, a wall, the exit
	/// gate and the girlfriend.</summary>
	static void BallLevel()
	{
		Camera cam = Scenes.Make("Main Camera", null, "MainCamera", typeof(Camera)).GetComponent<Camera>();
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.orthographicSize = 10f;
		// The follow script is present but disabled, so the camera stays where it is placed here
		// while the ball moves away.
		cam.gameObject.AddComponent<followtheplayer>().enabled = false;
		Camera uiCam = Scenes.Make("UICam", null, "UICam", typeof(Camera)).GetComponent<Camera>();
		// The UI camera sits far off at x 1000, and the first test finds the level-clear screen as
		// this camera's first child.
		uiCam.transform.position = new Vector3(1000f, 0f, -10f);
		GameObject main = Scenes.Make("maingameobj", null, "maingameobj");
		main.AddComponent<maingamescript>().levelStartText = Scenes.Make("LevelText", null, null, typeof(Text));
		Scenes.Make("ExitGate", null, "exit", typeof(deleteobject)).At(30f, 30f);
		// The girlfriend is a hidden trigger under her parent, and the first test expects her to
		// be shown once all three balls are caught.
		GameObject gf = Scenes.Make("gameender", Scenes.Make("gfparent", null, "gfparent").At(-3.2f, 3.2f).transform, "gameender", typeof(SphereCollider)).At(0f, 0f, 2f);
		gf.GetComponent<Collider>().isTrigger = true;
		gf.SetActive(false);
		// Triggers at x 3, 5 and 7 lie on the ball's path along +x, so at the launch speed of 10 a
		// one-second run passes all three before x 10.
		for (int i = 0; i < 3; i++) Scenes.Make("yellow", null, null, typeof(SphereCollider)).At(3f + 2f * i, 0f).GetComponent<Collider>().isTrigger = true;
		// At x 12 the wall is two units past where the one-second run ends, about 0.2 s at speed
		// 10, which falls within the next 0.3 s run that expects a lost heart.
		Scenes.Make("wall", null, null, typeof(SphereCollider)).At(12f, 0f);
		GameObject player = Scenes.Make("Player", null, "Player", typeof(Rigidbody), typeof(SphereCollider), typeof(TrailRenderer), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
		ball = player.AddComponent<controltheball>();
		ball.ballsremainingtext = Scenes.Make("BallsText", null, null, typeof(TextMesh)).transform;
		ball.playerhealthlefttext = Scenes.Make("HealthText", null, null, typeof(TextMesh)).transform;
		ball.health1 = Scenes.Make("health1", null, null, typeof(Animator)).transform;
		ball.health2 = Scenes.Make("health2", null, null, typeof(Animator)).transform;
		ball.health3 = Scenes.Make("health3", null, null, typeof(Animator)).transform;
		ball.splasher = Scenes.Prefab("splash", typeof(ParticleSystem)).transform;
		ball.deathpart = Scenes.Prefab("death", typeof(ParticleSystem)).transform;
		ball.levelclearscreen = Scenes.Prefab("levelclear").transform;
		ball.gameoverscreen = Scenes.Prefab("gameover").transform;
		ball.maingameobj = main.transform;
		ball.secondaryuicam = uiCam;
	}

	/// <summary>
	/// Touches frames + 1 times: Began at i 0, Ended at i == frames, Stationary in between, so
	/// Hold(at, 10) spans 11 frames; with frames 0 the touch only begins and never ends.
	/// </summary>
	static void Hold(Vector2 at, int frames)
	{
		for (int i = 0; i <= frames; i++)
		{
			Engine.Touch(0, at, i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Stationary);
			Engine.Frame();
		}
	}

	[Fact]
	public void TheOlderBallCatchesBallsLosesHealthAndClearsTheLevel()
	{
		Game.Reset();
		Game.AddToBuildOrder("oldlevel");
		Engine.AddScene("oldlevel", BallLevel);
		Engine.LoadScene("oldlevel");
		Engine.Frame();
		Assert.Equal("Balls Remaining: 3", ball.ballsremainingtext.GetComponent<TextMesh>().text);
		// A tap on the right side at x 1000 is expected to launch the ball straight along +x at
		// speed 10.
		Scenes.Tap(new Vector2(1000f, 360f));
		Assert.True(new Vector3(10f, 0f, 0f) == ball.GetComponent<Rigidbody>().velocity);
		Engine.Run(1f);
		Assert.Equal("Balls Remaining: 0", ball.ballsremainingtext.GetComponent<TextMesh>().text);
		Assert.True(GameObject.Find("gfparent").transform.GetChild(0).gameObject.activeSelf);

		// After hitting the wall the ball is expected back at the origin with one heart fewer and
		// the first heart's animator told to remove it.
		Engine.Run(0.3f);
		Assert.Equal("Player Health: 2", ball.playerhealthlefttext.GetComponent<TextMesh>().text);
		Assert.True(ball.health1.GetComponent<Animator>().GetBool("removehealth"));
		Assert.Equal(Vector3.zero, ball.transform.position);

		Engine.Run(2f);
		// Holding the left side for ten frames is expected to turn the ball to 30 degrees; the
		// longer hold then steers it to the exit.
		Hold(new Vector2(100f, 360f), 10);
		Assert.Equal(30, ball.ballangle);
		Hold(new Vector2(100f, 360f), 82);
		Engine.Run(0.2f);
		Assert.Equal("levelclear(Clone)", GameObject.Find("UICam").transform.GetChild(0).name);
	}

	/// <summary>
	/// Arrow keys start the ball on every platform, but the angle moves only off Android: left
	/// climbs to 30 to 33, right wraps below zero to 333 to 336.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, KeyCode.LeftArrow, 0)]
	[InlineData(RuntimePlatform.WindowsEditor, KeyCode.LeftArrow, 30)]
	[InlineData(RuntimePlatform.WindowsEditor, KeyCode.RightArrow, 333)]
	public void ArrowKeysStartTheBallAndTurnItOnlyOffThePhone(RuntimePlatform platform, KeyCode key, int angle)
	{
		Game.Reset();
		Engine.Platform = platform;
		Game.AddToBuildOrder("oldlevel");
		Engine.AddScene("oldlevel", BallLevel);
		Engine.LoadScene("oldlevel");
		Engine.MoveMouse(new Vector2(100f, 360f));
		Engine.Frame();
		Engine.KeyDown(key);
		Engine.Frames(10);
		Engine.KeyUp(key);
		Engine.Frame();
		Assert.True(ball.GetComponent<Rigidbody>().velocity.magnitude > 9f);
		Assert.InRange(ball.ballangle, angle, angle + 3);
	}

	[Fact]
	public void ThreeHitsShowTheGameOverScreenUnderTheCamera()
	{
		Game.Reset();
		Game.AddToBuildOrder("oldlevel");
		Engine.AddScene("oldlevel", BallLevel);
		Engine.LoadScene("oldlevel");
		Engine.Frame();
		// Moving the wall to x 2 puts it ahead of the first yellow ball at x 3, so each launch
		// ends on the wall at about 0.2 s and nothing is caught.
		GameObject.Find("wall").transform.position = new Vector3(2f, 0f, 0f);
		for (int hit = 1; hit <= 3; hit++)
		{
			// Each round waits 2.1 s before a two-frame tap relaunches the ball, then gives it 0.5
			// s to reach the wall and lose one heart.
			Engine.Run(2.1f);
			Hold(new Vector2(1000f, 360f), 2);
			Engine.Run(0.5f);
			Assert.Equal("Player Health: " + (3 - hit), ball.playerhealthlefttext.GetComponent<TextMesh>().text);
		}
		Assert.True(ball.health3.GetComponent<Animator>().GetBool("removehealth"));
		Assert.Equal("gameover(Clone)", Camera.main.transform.GetChild(0).name);
		Assert.True(Camera.main.GetComponent<followtheplayer>().playerdead);
	}

	/// <summary>
	/// Columns: script type, difficulty used for the next level, world, level, square-world unlocks
	/// before, expected next scene, pref checked and its expected value. Row one unlocks circle
	/// level 5 after clearing level 4; at level 50 one script keeps a square count of 7 while the
	/// other writes 1.
	/// </summary>
	[Theory]
	[InlineData(typeof(maingamescript_backup), 0, 1, 4, 0, "circlelevel5scene-r", "CircleWorldLevelsUnlocked", 5)]
	[InlineData(typeof(maingamescript_backup), 0, 1, 50, 7, "squarelevel1scene-r", "SquareWorldLevelsUnlocked", 7)]
	[InlineData(typeof(maingamescriptbckup), 0, 1, 50, 7, "squarelevel1scene-r", "SquareWorldLevelsUnlocked", 1)]
	[InlineData(typeof(maingamescriptbckup), 1, 1, 50, 0, "nsquarelevel1scene-r", "SquareWorldLevelsUnlocked", 1)]
	[InlineData(typeof(maingamescriptbckup), 1, 2, 50, 0, "ntrianglelevel1scene-r", "TriangleWorldLevelsUnlocked", 1)]
	[InlineData(typeof(maingamescriptbckup), 0, 3, 50, 0, "NormalModeEnding", "TriangleWorldLevelsUnlocked", 0)]
	[InlineData(typeof(maingamescriptbckup), 1, 3, 50, 0, "NightmareModeEnding", "TriangleWorldLevelsUnlocked", 0)]
	public void BackupLevelScriptsUnlockAndMoveOnByTheirOwnRules(System.Type script, int difficulty, int world, int level, int squareBefore, string next, string pref, int value)
	{
		Game.Reset();
		PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", squareBefore);
		Game.AddToBuildOrder("backuplevel", "NormalModeEnding", "NightmareModeEnding");
		Engine.AddScene("backuplevel", () =>
		{
			Scenes.Level(level);
			GameObject old = Scenes.Make("oldgameobj");
			// Both script types are handled by reflection because they share the levelno and
			// levelStartText field names without sharing a type.
			script.GetField("levelno").SetValue(old.AddComponent(script), level);
			script.GetField("levelStartText").SetValue(old.GetComponent(script), GameObject.Find("LevelText"));
			GameObject gf = GameObject.Find("gfparent");
			// The girlfriend is placed at x 3 and shown from the start, so clearing does not wait
			// on catching droplets.
			gf.transform.position = new Vector3(3f, 0f, 0f);
			gf.transform.GetChild(0).gameObject.SetActive(true);
		});
		// Difficulty is 3 while clearing, and the real difficulty is set only just before
		// startNextLevel, so the unlock checks do not depend on it.
		PlayerPrefs.SetInt("CurrentDifficulty", 3);
		PlayerPrefs.SetInt("CurrentWorld", world);
		Engine.LoadScene("backuplevel");
		Engine.Run(0.5f);
		Game.Play();
		Engine.Run(0.5f);
		Assert.True(Game.Find<Transform>("mainCanvas/Level Clear Panel").gameObject.activeSelf);
		Assert.Equal(value, PlayerPrefs.GetInt(pref));

		PlayerPrefs.SetInt("CurrentDifficulty", difficulty);
		script.GetMethod("startNextLevel").Invoke(GameObject.Find("oldgameobj").GetComponent(script), null);
		Engine.Frame();
		// Difficulty 1 leads to the n-prefixed scenes, and world 3 leads to an ending scene for
		// either difficulty.
		Assert.Equal(next, Application.loadedLevelName);
		// After level 50 of worlds 1 and 2 the current world is expected to advance by one.
		if (level == 50 && world < 3) Assert.Equal(world + 1, PlayerPrefs.GetInt("CurrentWorld"));
	}

	/// <summary>
	/// The second value is an index into the build order: back taps lead to scene 35, main-screen
	/// play taps to scene 31.
	/// </summary>
	[Theory]
	[InlineData(typeof(checkforbacktap), 35)]
	[InlineData(typeof(checkformainscreenplaytap), 31)]
	public void MenuTapsLoadTheirSceneOnlyOnTheirOwnCollider(System.Type script, int scene)
	{
		Game.Reset();
		Engine.AddScene("MainMenu", () =>
		{
			MenuScenes.MainCamera();
			Scenes.Make("button", null, null, typeof(SphereCollider), script).At(4f, 2f, 2f);
		});
		Engine.LoadScene("MainMenu");
		// A tap away from the collider must leave MainMenu loaded; only tapping the button itself
		// changes scene.
		Scenes.Tap(new Vector2(200f, 600f));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		MenuScenes.TapOn(GameObject.Find("button").transform);
		Assert.Equal(Engine.BuildOrder[scene], Application.loadedLevelName);
	}
}
