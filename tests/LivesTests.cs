using System;
using UnityEngine;
using Xunit;

/// <summary>Job 5: lives regained over time, shown with a countdown, capped at 7.</summary>
public class LivesTests
{
	static LifeObjects panel;

	static void LoadMenuWithLives()
	{
		Engine.SetBuildOrder("MainMenu");
		Engine.AddScene("MainMenu", () => panel = Game.LivesPanel());
		Engine.LoadScene("MainMenu");
	}

	[Fact]
	public void LivesComeBackWithTimeAndCountDown()
	{
		Game.Reset();
		PlayerPrefs.SetInt("lifes", 3);
		PlayerPrefs.SetString("OldTime", DateTime.Now.AddSeconds(-3870).ToString());
		LoadMenuWithLives();
		Engine.Frame();

		Assert.Equal(5, LifeScript.lifes);
		Assert.Equal(5, PlayerPrefs.GetInt("lifes"));
		Assert.Equal("5x", panel.Lifes[1].text);
		Assert.Equal("25:29", panel.lifeTimer[1].text);

		Engine.Run(1f);
		Assert.Equal("25:28", panel.lifeTimer[1].text);

		PlayerPrefs.SetInt("lifes", 7);
		Engine.Focus(true);
		Assert.Equal("7x", panel.Lifes[1].text);
		Assert.Equal("FULL", panel.lifeTimer[1].text);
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
}
