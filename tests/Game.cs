using System;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

// The engine stand-in is static: tests run one at a time, each from a reset engine.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Test helpers: a fresh engine and game state, and small scene pieces the tests share.</summary>
static class Game
{
	public static void Reset()
	{
		Engine.Reset();
		Chartboost.Reset();
		LifeScript.lifes = 0;
		LifeScript.PlayerDead = true;
		LifeObjects.timeToShowAd = 60;
		SceneManager.extraAds = false;
		SceneManager.playCount = 0;
		GlobalStaticVars.resetChecks();
	}

	public static GameObject Make(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>The persistent lives panel: its display (child 0, the hearts and texts for level and menu scenes),
	/// child 1, and the no-lives popup (child 2, inactive).</summary>
	public static LifeObjects LivesPanel()
	{
		GameObject panel = Make("LifePanel", null, "LifePanel");
		GameObject display = Make("Lives", panel.transform);
		Make("Buy", panel.transform);
		Make("NoLivesPopup", panel.transform).SetActive(false);
		Text[] texts = new Text[4];
		for (int i = 0; i < 4; i++) texts[i] = Make("Text" + i, display.transform).With<Text>();
		GameObject[] hearts = { Make("Heart0", display.transform), Make("Heart1", display.transform) };
		ParticleSystem[] particles = { Make("P0", display.transform).With<ParticleSystem>(), Make("P1", display.transform).With<ParticleSystem>() };
		panel.With<SingleLifeInstance>();
		return panel.With<LifeObjects>(l =>
		{
			l.Lifes = new[] { texts[0], texts[1] };
			l.lifeTimer = new[] { texts[2], texts[3] };
			l.heartImage = hearts;
			l.particle = particles;
		});
	}
}
