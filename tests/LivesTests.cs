/*
 * Checks lives: how many are regained from the time stored in the OldTime pref, the countdown
 * text, the cap of 7, spending a life, and how the level panels react when no lives are left.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lives regained over time, shown with a countdown, capped at 7.</summary>
public class LivesTests
{
	[Fact]
	public void LivesComeBackWithTimeAndCountDown()
	{
		Game.Reset();
		PlayerPrefs.SetInt("lifes", 3);
		// DateTime.ToString drops the milliseconds. Waiting for the first half of a second keeps
		// that loss under half a second, so the countdown shown below stays at 25:29.
		while (DateTime.Now.Millisecond >= 500) { }
		// 3870 s = 2 × 1800 + 270, so two lives come back (3 to 5). The next life is about 1530 s
		// away less the dropped fraction of a second, which is shown as 25:29.
		PlayerPrefs.SetString("OldTime", DateTime.Now.AddSeconds(-3870).ToString());
		Engine.AddScene("MainMenu", () => Scenes.Managers());
		Engine.LoadScene("MainMenu");
		Engine.Frame();
		LifeObjects panel = GameObject.FindGameObjectWithTag("LifePanel").GetComponent<LifeObjects>();

		Assert.Equal(5, LifeScript.lifes);
		Assert.Equal(5, PlayerPrefs.GetInt("lifes"));
		Assert.Equal("5x", panel.Lifes[1].text);
		Assert.Equal("25:29", panel.lifeTimer[1].text);

		Engine.Run(1f);
		Assert.Equal("25:28", panel.lifeTimer[1].text);
		// Engine time moved one second but the wall clock barely did, so refocusing, which counts
		// again from OldTime, shows 25:29 again.
		Engine.Focus(true);
		Assert.Equal("25:29", panel.lifeTimer[1].text);

		// Refocusing also reads the saved lives: at 7 the timer reads FULL.
		PlayerPrefs.SetInt("lifes", 7);
		Engine.Focus(true);
		Assert.Equal("7x", panel.Lifes[1].text);
		Assert.Equal("FULL", panel.lifeTimer[1].text);

		Game.LoadLevel("circlelevel2scene-r");
		Assert.Same(panel, GameObject.FindGameObjectWithTag("LifePanel").GetComponent<LifeObjects>());
		Engine.Run(1f);
		Assert.Equal("7x", panel.Lifes[0].text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LifeRulesCapSpendAndStartFull()
	{
		Game.Reset();
		LifeScript life = LifeScript.instance;

		life.GetLife();
		Assert.Equal(7, LifeScript.lifes);
		Assert.Equal(1800f, life.timetoNextLife);

		life.AddLife();
		Assert.Equal(7, LifeScript.lifes);

		life.MinusSLife();
		Assert.Equal(6, LifeScript.lifes);
		Assert.Equal(6, PlayerPrefs.GetInt("lifes"));

		LifeScript.lifes = 0;
		life.MinusSLife();
		Assert.Equal(0, LifeScript.lifes);
		life.AddLife();
		Assert.Equal(1, LifeScript.lifes);
		Assert.Equal(1, PlayerPrefs.GetInt("lifes"));
	}

	[Fact]
	public void PanelsShowAndHideTheLivesAndGreyButtonsWithoutLives()
	{
		Game.Reset();
		Game.LoadLevel("circlelevel2scene-r");
		GameObject display = GameObject.FindGameObjectWithTag("LifePanel").transform.GetChild(0).gameObject;
		Image playButton = Game.Find<Image>("mainCanvas/LevelStartPanel/LevelStartPanel Button0");
		Assert.True(display.activeSelf);
		Assert.NotEqual(Color.grey, playButton.color);

		LifeScript.lifes = 0;
		Engine.Frame();
		Assert.Equal(Color.grey, playButton.color);
		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Assert.True(GameObject.FindGameObjectWithTag("LifePanel").transform.GetChild(2).gameObject.activeSelf);

		LifeScript.lifes = 1;
		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Assert.False(display.activeSelf);
		Assert.Equal(0, LifeScript.lifes);
	}
}
