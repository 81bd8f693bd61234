/*
 * Plays circle level 2 by touch, from the start panel through the countdown, catching all three
 * droplets and reaching the girlfriend, then checks the unlock, the score sent to the plugin and
 * that nothing threw.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level played by touches, from Play to the level-clear panel and the next level unlocked.</summary>
public class PlayLevelTests
{
	[Fact]
	public void PlayingALevelByTouchClearsItAndUnlocksTheNext()
	{
		Game.Reset();
		// With two circle levels unlocked, clearing level 2 is expected to raise the count to 3.
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 2);
		Game.LoadLevel("circlelevel2scene-r");
		Text countdown = Game.Find<Text>("mainCanvas/Countdown/CountdownText");
		Game.Find<EnableChildren>("mainCanvas/LevelStartPanel").StartGame();
		Engine.Frame();
		Assert.Equal("3", countdown.text);
		Assert.Equal(6, LifeScript.lifes);
		// 3.2 s covers the three-second countdown that begins at "3", after which the player
		// counts as started.
		Engine.Run(3.2f);
		PlayerControllerM player = Game.Find<PlayerControllerM>("Player");
		Assert.True(player.GameStarted);

		Transform hud = Game.Find<Transform>("UICam/Droplets Remaining");
		for (int i = 1; i <= 3; i++)
		{
			GameObject droplet = GameObject.Find("Droplet" + i).transform.GetChild(0).gameObject;
			// The hold ends when the droplet is destroyed; !droplet relies on Unity treating a
			// destroyed object as false.
			Assert.True(Scenes.HoldTouchOn(droplet.transform, () => !droplet));
			Assert.Equal("Droplets Remaining: " + (3 - i), Game.Find<Text>("mainCanvas/PausePanel/Text").text);
		}
		Engine.Run(1f);
		// Once all droplets are caught, the HUD holds no children and no object tagged exit
		// remains.
		Assert.Equal(0, hud.childCount);
		Assert.Null(GameObject.FindGameObjectWithTag("exit"));
		Transform girlfriend = GameObject.Find("gfparent").transform.GetChild(0);
		Assert.True(girlfriend.gameObject.activeSelf);

		GameObject clear = Game.Find<Transform>("mainCanvas/Level Clear Panel").gameObject;
		Assert.True(Scenes.HoldTouchOn(girlfriend, () => clear.activeSelf));
		Assert.Equal(3, PlayerPrefs.GetInt("CircleWorldLevelsUnlocked"));
		Assert.Contains(Engine.AndroidCalls, c => c.Method == "SubmitScore");
		Assert.Empty(Engine.Exceptions);
	}
}
