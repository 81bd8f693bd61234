/*
 * Checks the menus from the difficulty screen down to a level. Menu scenes come from MenuScenes,
 * or from Scenes for MainMenu. Taps go through the main camera's screen points, and drags are fed
 * as touch phases frame by frame. Results are read from the loaded scene name, PlayerPrefs, lock
 * and panel visibility, and logged Android or URL calls.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Difficulty, world selection, level wheel, tutorial and main menu.</summary>
public class MenuTests
{
	/// <summary>
	/// A world's Lock is its child 0.
	/// </summary>
	static GameObject Lock(string world) => GameObject.Find(world).transform.GetChild(0).gameObject;

	/// <summary>
	/// GameDifficulty 0 keeps both panels locked, 1 opens Nightmare, and 2 opens both.
	/// </summary>
	[Theory]
	[InlineData(0, false, false)]
	[InlineData(1, true, false)]
	[InlineData(2, true, true)]
	public void ChoosingADifficultyStartsItsMusic(int gameDifficulty, bool nightmareOpen, bool ultraOpen)
	{
		Game.Reset();
		PlayerPrefs.SetInt("GameDifficulty", gameDifficulty);
		Engine.AddScene("DifficultyScene", () => MenuScenes.Difficulty());
		Engine.LoadScene("DifficultyScene");
		Engine.Frame();
		DifficultyManager manager = GameObject.Find("Difficulty").GetComponent<DifficultyManager>();
		Assert.Equal(nightmareOpen, manager.unlockedUIPanels[0].activeSelf);
		Assert.Equal(!nightmareOpen, manager.lockedUIPanels[0].activeSelf);
		Assert.Equal(ultraOpen, manager.unlockedUIPanels[1].activeSelf);
		Assert.Equal(!ultraOpen, manager.lockedUIPanels[1].activeSelf);
		Assert.False(GameObject.FindGameObjectWithTag("LifePanel").transform.GetChild(0).gameObject.activeSelf);

		manager.SetDifficulty(gameDifficulty);
		// The music is AudioManager's second AudioSource.
		AudioSource music = AudioManager.instance.GetComponents<AudioSource>()[1];
		Assert.True(music.isPlaying);
		Assert.Equal(new[] { "NormalMode", "NightmareMode", "UltraNightmareMode" }[gameDifficulty], music.clip.name);
		Engine.Frame();
		Assert.Equal(gameDifficulty, PlayerPrefs.GetInt("CurrentDifficulty"));
		Assert.Equal("WorldSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ChoosingAWorldSelectsItThenLoadsIt()
	{
		Game.Reset();
		Engine.AddScene("WorldSelection", MenuScenes.WorldSelection);
		Engine.LoadScene("WorldSelection");
		Engine.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("FirstRun"));
		Assert.Equal(1, PlayerPrefs.GetInt("CircleWorldLevelsUnlocked"));
		Assert.True(Lock("Level_Square").activeSelf);
		Assert.True(Lock("Level_Triangle").activeSelf);

		MovingCircle selector = GameObject.Find("Moving_Circle").GetComponent<MovingCircle>();
		// Square is locked on a first run, so tapping it leaves the selector with no target.
		MenuScenes.TapOn(GameObject.Find("Level_Square").transform);
		Assert.Null(selector.placeToMove);

		Transform circle = GameObject.Find("Level_Circle").transform;
		MenuScenes.TapOn(circle);
		Assert.Same(circle, selector.placeToMove);
		Assert.True(GameObject.Find("GoButton").activeSelf);
		Assert.StartsWith("Circle World", GameObject.Find("LevelText").GetComponent<TextMesh>().text);
		Engine.Run(1f);
		Assert.Equal(circle.position.x, selector.transform.position.x, 2);
		Assert.Equal("WorldSelection", Application.loadedLevelName);

		// Tapping the already selected world loads its level selection, as Go would.
		MenuScenes.TapOn(circle);
		Assert.Equal("CircleWorldLevelSelection", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentWorld"));
	}

	/// <summary>
	/// Each row shows a threshold of UnlockedWorld for a world in one difficulty. In Ultra, for
	/// example, Square is locked at 5 and open at 6, and Triangle is locked at 6 and open at 7.
	/// Locked worlds keep Go hidden, and open ones load their level selection.
	/// </summary>
	[Theory]
	[InlineData(0, 1, "Level_Square", false, null, null)]
	[InlineData(0, 2, "Level_Square", true, "SquareWorldLevelSelection", "CurrentWorld")]
	[InlineData(0, 2, "Level_Triangle", false, null, null)]
	[InlineData(0, 3, "Level_Triangle", true, "TriangleWorldLevelSelection", "CurrentWorld")]
	[InlineData(1, 3, "Level_Square", false, null, null)]
	[InlineData(1, 4, "Level_Square", true, "SquareWorldLevelSelection", "nCurrentWorld")]
	[InlineData(1, 5, "Level_Triangle", true, "TriangleWorldLevelSelection", "nCurrentWorld")]
	[InlineData(2, 5, "Level_Square", false, null, null)]
	[InlineData(2, 6, "Level_Square", true, "SquareWorldLevelSelection", "unCurrentWorld")]
	[InlineData(2, 6, "Level_Triangle", false, null, null)]
	[InlineData(2, 7, "Level_Triangle", true, "TriangleWorldLevelSelection", "unCurrentWorld")]
	public void WorldsOpenByUnlockedWorldForTheDifficulty(int difficulty, int unlockedWorld, string world, bool open, string scene, string currentWorld)
	{
		Game.Reset();
		PlayerPrefs.SetInt("CurrentDifficulty", difficulty);
		PlayerPrefs.SetInt("UnlockedWorld", unlockedWorld);
		Engine.AddScene("WorldSelection", MenuScenes.WorldSelection);
		Engine.LoadScene("WorldSelection");
		Engine.Frame();
		Assert.Equal(!open, Lock(world).activeSelf);
		MenuScenes.TapOn(GameObject.Find(world).transform);
		if (!open)
		{
			Assert.False(GameObject.Find("Worlds").transform.Find("GoButton").gameObject.activeSelf);
			return;
		}
		MenuScenes.TapOn(GameObject.Find("GoButton").transform);
		Assert.Equal(scene, Application.loadedLevelName);
		// The difficulty's current-world pref becomes 2 for Square and 3 for Triangle.
		Assert.Equal(world == "Level_Square" ? 2 : 3, PlayerPrefs.GetInt(currentWorld));
	}

	/// <summary>
	/// Level images are named by their zero-based index, so level n is the child named n − 1.
	/// </summary>
	static Transform LevelImage(int levelNo) => GameObject.Find("Wheel").transform.Find("" + (levelNo - 1));

	/// <summary>
	/// Touches at (640, 100) move in 4-pixel steps, one per frame, then end at the full offset. A
	/// drag of -80 gives 20 Moved frames, at 0, -4, …, -76.
	/// </summary>
	static void Drag(float pixels)
	{
		Vector2 at = new Vector2(640f, 100f);
		Engine.Touch(0, at, TouchPhase.Began);
		Engine.Frame();
		for (float moved = 0; Mathf.Abs(moved) < Mathf.Abs(pixels); moved += (pixels < 0f ? -4f : 4f))
		{
			Engine.Touch(0, at + new Vector2(moved, 0f), TouchPhase.Moved);
			Engine.Frame();
		}
		Engine.Touch(0, at + new Vector2(pixels, 0f), TouchPhase.Ended);
		Engine.Frame();
	}

	[Fact]
	public void TheLevelWheelSpinsSnapsAndLoadsTheTopLevel()
	{
		Game.Reset();
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 3);
		Engine.AddScene("CircleWorldLevelSelection", () => MenuScenes.LevelSelection(Shape.CIRCLE));
		Engine.LoadScene("CircleWorldLevelSelection");
		Engine.Run(1f);
		Assert.Equal(50, GameObject.Find("Wheel").transform.childCount);
		// Level 1 starts on top at scale 1.4; levels up to the unlocked 3 show the unlocked sprite
		// and number, and level 4 is locked with no number.
		Assert.Equal(1.4f, LevelImage(1).localScale.x, 1);
		Assert.Equal("unlocked", LevelImage(3).GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("3", LevelImage(3).Find("levelText").GetComponent<TextMesh>().text);
		Assert.Equal("locked", LevelImage(4).GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(LevelImage(4).Find("levelText").gameObject.activeSelf);

		// An 80-pixel drag left turns the wheel 20°, bringing level 2 to the top.
		Drag(-80f);
		Engine.Run(1.5f);
		Assert.Equal(20f, GameObject.Find("Wheel").transform.eulerAngles.z, 0);
		Assert.Equal(1.4f, LevelImage(2).localScale.x, 1);
		Assert.Equal(1f, LevelImage(1).localScale.x, 1);

		Drag(-40f);
		Engine.Frames(5);
		Transform wheel = GameObject.Find("Wheel").transform;
		float held = wheel.eulerAngles.z;
		// A touch held still for 60 frames must keep the wheel where it stopped.
		for (int i = 0; i < 60; i++)
		{
			Engine.Touch(0, new Vector2(600f, 100f), i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
			Engine.Frame();
		}
		Assert.Equal(held, wheel.eulerAngles.z, 1);
		Engine.Touch(0, new Vector2(600f, 100f), TouchPhase.Ended);
		Engine.Run(2f);
		float snapped = GameObject.Find("Wheel").transform.eulerAngles.z;
		// (z + 10) % 20 − 10 is the distance to the nearest multiple of 20°. For example, z = 43
		// gives 53 % 20 − 10 = 3, so a snapped angle gives 0.
		Assert.Equal(0f, Mathf.Abs((snapped + 10f) % 20f - 10f), 0);

		// Dragging right and then left brings level 2 back on top before it is tapped.
		Drag(80f);
		Engine.Run(1.5f);
		Drag(-80f);
		Engine.Run(1.5f);
		MenuScenes.TapOn(LevelImage(2));
		Assert.Equal("circlelevel2scene-r", Application.loadedLevelName);
	}

	/// <summary>
	/// Each row gives shape, difficulty, the pref set to 1, and the scene expected. Normal circle
	/// level 1 opens the tutorial first. Without an unlocked count, Normal triangle stays on its
	/// selection.
	/// </summary>
	[Theory]
	[InlineData(Shape.CIRCLE, 0, "CircleWorldLevelsUnlocked", "tutorial")]
	[InlineData(Shape.CIRCLE, 1, "nCircleWorldLevelsUnlocked", "ncirclelevel1scene-r")]
	[InlineData(Shape.CIRCLE, 2, "unCircleWorldLevelsUnlocked", "uncirclelevel1scene-r")]
	[InlineData(Shape.SQUARE, 0, "SquareWorldLevelsUnlocked", "squarelevel1scene-r")]
	[InlineData(Shape.SQUARE, 2, "unSquareWorldLevelsUnlocked", "unsquarelevel1scene-r")]
	[InlineData(Shape.TRIANGLE, 1, "nTriangleWorldLevelsUnlocked", "ntrianglelevel1scene-r")]
	[InlineData(Shape.TRIANGLE, 0, null, null)]
	public void TappingTheTopLevelLoadsItsSceneOnlyWhenUnlocked(Shape shape, int difficulty, string unlockedPref, string scene)
	{
		Game.Reset();
		PlayerPrefs.SetInt("CurrentDifficulty", difficulty);
		if (unlockedPref != null) PlayerPrefs.SetInt(unlockedPref, 1);
		// The enum's name is used as it stands, e.g. CIRCLELevelSelection.
		string selection = shape + "LevelSelection";
		Engine.AddScene(selection, () => MenuScenes.LevelSelection(shape));
		Engine.LoadScene(selection);
		Engine.Run(1f);
		MenuScenes.TapOn(LevelImage(1));
		Assert.Equal(scene ?? selection, Application.loadedLevelName);
		if (scene != null) return;
		// From a level selection, Escape returns to Scenes.Menus[0].
		Engine.KeyDown(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal(Scenes.Menus[0], Application.loadedLevelName);
	}

	[Fact]
	public void TheTutorialPagesGoOnByTapsToLevelOne()
	{
		Game.Reset();
		Engine.AddScene("tutorial", MenuScenes.Tutorial);
		Engine.LoadScene("tutorial");
		Engine.Frame();
		Transform pages = GameObject.Find("Tutorial").transform;
		for (int page = 0; page < 3; page++)
		{
			for (int i = 0; i < 3; i++) Assert.Equal(i == page, pages.GetChild(i).gameObject.activeSelf);
			// Each tap moves to the next page; the third tap loads level 1.
			Scenes.Tap(new Vector2(640f, 360f));
		}
		Assert.Equal("circlelevel1scene-r", Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuUnlocksWorldsAndAnswersItsButtons()
	{
		Game.Reset();
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 50);
		PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", 10);
		// The play button's load target is appended to the build order so it can load.
		Game.AddToBuildOrder("gameScene");
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		// Circle finished and Square at 10 give UnlockedWorld 2, extra ads and the Square-10
		// achievement.
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedWorld"));
		Assert.True(SceneManager.extraAds);
		Assert.True(Game.Called("UnlockAchievement", "android.CompleteSquare10Levels"));
		Assert.True(UnityEngine.Advertisements.Advertisement.IsReady());
		Assert.Contains("screen: MainMenu", GoogleAnalyticsV3.instance.Hits);
		Assert.Single(Engine.AndroidCalls, c => c.Method == "SignInToPlayGameServices");
		// Reloading the menu must not sign in to Play Games Services again.
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		Assert.Single(Engine.AndroidCalls, c => c.Method == "SignInToPlayGameServices");
		// Normal finished, partway through a Nightmare or Ultra circle: the worlds already open stay open.
		string[] worlds = { "Circle", "Square", "Triangle" };
		foreach (string world in worlds) PlayerPrefs.SetInt(world + "WorldLevelsUnlocked", 50);
		foreach (var (mode, unlocked) in new[] { ("n", 3), ("un", 5) })
		{
			PlayerPrefs.SetInt(mode + "CircleWorldLevelsUnlocked", 10);
			PlayerPrefs.SetInt("UnlockedWorld", 1);
			Engine.LoadScene("MainMenu");
			Engine.Frame();
			Assert.Equal(unlocked, PlayerPrefs.GetInt("UnlockedWorld"));
			// Finishing that mode's worlds makes the next pass stand for a Nightmare that is
			// already done.
			foreach (string world in worlds) PlayerPrefs.SetInt(mode + world + "WorldLevelsUnlocked", 50);
		}

		SceneManager menu = SceneManager.instance;
		menu.tutorialPanel = Scenes.Make("TutorialPanel");
		menu.ForceTapTutorial = Scenes.Make("ForceTap");
		menu.SimpleTutorial = Scenes.Make("Simple");
		foreach (GameObject panel in new[] { menu.tutorialPanel, menu.ForceTapTutorial, menu.SimpleTutorial }) panel.SetActive(false);
		// The first press shows the simple tutorial panel.
		menu.PlayButton();
		Assert.True(menu.tutorialPanel.activeSelf && menu.SimpleTutorial.activeSelf && !menu.ForceTapTutorial.activeSelf);
		menu.PlayButton();
		// The second press loads gameScene after a delay between 0.1 and 0.3 s.
		Engine.Run(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("gameScene", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuButtonsReachSoundScoreLinksAndLives()
	{
		Game.Reset();
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 12);
		PlayerPrefs.SetFloat("TotalScore", 420f);
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		SceneManager menu = SceneManager.instance;
		menu.soundImage = Scenes.Make("Sound", null, null, typeof(Image));
		menu.Sound = new[] { new Sprite { name = "off" }, new Sprite { name = "on" } };
		menu.totalScore = Scenes.Make("Score", null, null, typeof(Text)).GetComponent<Text>();
		menu.Lives = menu.totalScore;
		menu.gameOverScreen = Scenes.Make("GameOver");
		menu.buyLifeScreen = Scenes.Make("BuyLives");

		// Sound toggles the listener volume between 0 and 1 and picks sprite 0 for off and 1 for
		// on.
		menu.ToggleSound();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("off", menu.soundImage.GetComponent<Image>().sprite.name);
		menu.ToggleSound();
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("on", menu.soundImage.GetComponent<Image>().sprite.name);

		menu.ShowTotalScore();
		Assert.Equal("420", menu.totalScore.text);
		menu.ShareHighScore();
		Engine.Frame();
		Assert.Contains(Engine.AndroidCalls, c => c.Args.Any(a => a is string s && s.StartsWith("I am on level no 12 ")));
		string screenshot = ((string)Engine.AndroidCalls.Single(c => c.Method == "parse").Args[0]).Substring("file://".Length);
		Assert.StartsWith(Application.persistentDataPath, screenshot);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, System.IO.File.ReadAllBytes(screenshot).Take(4));
		menu.RateUs();
		menu.LikeFBPage();
		menu.moreGames();
		// Rate, like and more-games each open one URL.
		Assert.Equal(3, Engine.OpenedUrls.Count);
		menu.OpenLeaderboards();
		menu.ShowAchivements();
		Assert.Contains(Engine.AndroidCalls, c => c.Method == "ShowLeaderboards" && (string)c.Args[0] == "dropletjourney.levels");
		Assert.Contains(Engine.AndroidCalls, c => c.Method == "ShowAchievements");

		Chartboost.cacheInterstitial(CBLocation.Default);
		// Seven pause calls with an interstitial cached leave the menu paused and show exactly one
		// ad.
		for (int i = 0; i < 7; i++) menu.pauseLevel();
		Assert.True(menu.gamePaused);
		Assert.Single(Chartboost.Shown);

		// showLifes reads the lifes pref: with lives left it shows the count and the game-over
		// screen, and at 0 it shows the buy-lives screen.
		PlayerPrefs.SetInt("lifes", 2);
		menu.showLifes();
		Assert.Equal("LIFES REMAINING : 2", menu.Lives.text);
		Assert.True(menu.gameOverScreen.activeSelf && !menu.buyLifeScreen.activeSelf);
		PlayerPrefs.SetInt("lifes", 0);
		menu.showLifes();
		Assert.True(!menu.gameOverScreen.activeSelf && menu.buyLifeScreen.activeSelf);

		// After a frame, restart reads 1 and the old menu object is gone, so the scene was
		// reloaded.
		menu.restartLevel();
		Engine.Frame();
		Assert.Equal(1, SceneManager.restart);
		Assert.False(menu);
		Assert.Empty(Engine.Exceptions);
	}
}
