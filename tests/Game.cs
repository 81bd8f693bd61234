using System;
using System.Linq;
using UnityEngine;
using ChartboostSDK;

// The engine stand-in is static: tests run one at a time, each from a reset engine.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh engine and game state; scenes come from the example's builders (Scenes).</summary>
static class Game
{
	/// <summary>
	/// Every test calls this first. The static fields set here survive scene loads and earlier
	/// tests, so each one goes back to a known value: no lives, player dead, the ad timer at 60 and
	/// no ad or play counters.
	/// </summary>
	public static void Reset()
	{
		Engine.Reset();
		Chartboost.Reset();
		Scenes.Register();
		LifeScript.lifes = 0;
		LifeScript.PlayerDead = true;
		LifeObjects.timeToShowAd = 60;
		SceneManager.extraAds = false;
		SceneManager.playCount = 0;
		SceneManager.addTimer = 0;
		// callCallcenter is private static, so it is reset through reflection. Renaming that field
		// makes GetField return null and this line throw.
		typeof(SceneManager).GetField("callCallcenter", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, 0);
		GlobalStaticVars.resetChecks();
	}

	/// <summary>Loads a level as the level selection leaves it (Normal mode unless said, that world current).</summary>
	public static void LoadLevel(string scene, int difficulty = 0, int world = 1)
	{
		PlayerPrefs.SetInt("CurrentDifficulty", difficulty);
		// The key prefix is chosen by difficulty (0 "", 1 "n", 2 "un"). For example, difficulty 2
		// with world 3 stores "unCurrentWorld" = 3. A difficulty outside 0..2 throws.
		PlayerPrefs.SetInt(new[] { "", "n", "un" }[difficulty] + "CurrentWorld", world);
		Engine.LoadScene(scene);
		Engine.Run(0.5f);
	}

	/// <summary>Puts scenes the example doesn't build at the end of the build order, as the game's build holds them.</summary>
	public static void AddToBuildOrder(params string[] scenes) => Engine.SetBuildOrder(Engine.BuildOrder.Concat(scenes).ToArray());

	/// <summary>Whether the Android plugin stand-in logged that call, its arguments starting with these.</summary>
	public static bool Called(string method, params object[] args) => Engine.AndroidCalls.Any(c => c.Method == method && c.Args.Take(args.Length).SequenceEqual(args));

	public static T Find<T>(string path) where T : Component
	{
		// Split at the first '/' only. "mainCanvas/LevelStartPanel/X" finds "mainCanvas" globally
		// and passes the remainder to Transform.Find.
		string[] parts = path.Split(new[] { '/' }, 2);
		GameObject root = GameObject.Find(parts[0]);
		return (parts.Length == 1 ? root.transform : root.transform.Find(parts[1])).GetComponent<T>();
	}

	/// <summary>Presses Play on the level-start panel and lets the 3-2-1 countdown run.</summary>
	public static PlayerControllerM Play()
	{
		Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		// 3.2 s covers the 3-2-1 countdown with a small margin.
		Engine.Run(3.2f);
		return Find<PlayerControllerM>("Player");
	}

	/// <summary>Clears the loaded level as a player does: Play, each droplet caught by a held touch, then the girlfriend met.</summary>
	public static void ClearLevel()
	{
		Play();
		for (int i = 1; i <= 3; i++)
		{
			GameObject droplet = GameObject.Find("Droplet" + i).transform.GetChild(0).gameObject;
			// The hold ends once the droplet is destroyed, since a destroyed GameObject converts
			// to false.
			Scenes.HoldTouchOn(droplet.transform, () => !droplet);
		}
		Engine.Run(1f);
		GameObject clear = Find<Transform>("mainCanvas/Level Clear Panel").gameObject;
		Scenes.HoldTouchOn(GameObject.Find("gfparent").transform.GetChild(0), () => clear.activeSelf);
	}
}
