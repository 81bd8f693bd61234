using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Plays Circle level 2 as a player would: Play, the countdown, a held touch on each droplet in turn,
/// then on the girlfriend once the gate is gone, then Next level. Prints what the game did.</summary>
public static class Program
{
	static void Say(string line) => Console.WriteLine("[play] " + line);

	public static int Main()
	{
		Engine.Reset();
		Scenes.Register();
		// What the world and level selection leave behind when a player picks Circle level 2 in Normal mode.
		PlayerPrefs.SetInt("CurrentDifficulty", 0);
		PlayerPrefs.SetInt("CurrentWorld", 1);
		PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", 2);
		Engine.LoadScene("circlelevel2scene-r");
		Engine.Run(0.5f);

		GameObject canvas = GameObject.FindGameObjectWithTag("mainCanvas");
		EnableChildren startPanel = canvas.transform.Find("LevelStartPanel").GetComponent<EnableChildren>();
		Text countdown = canvas.transform.Find("Countdown/CountdownText").GetComponent<Text>();
		PlayerControllerM player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerM>();
		Text remaining = canvas.transform.Find("PausePanel/Text").GetComponent<Text>();

		Say("lives before Play: " + LifeScript.lifes);
		startPanel.StartGame();
		Say("lives after Play: " + LifeScript.lifes);
		string shown = "";
		while (!player.GameStarted)
		{
			Engine.Frame();
			if (countdown.text != shown && countdown.text != "") Say("countdown: " + countdown.text);
			shown = countdown.text;
		}
		Say("the droplet sets off");

		for (int i = 1; i <= 3; i++)
		{
			GameObject droplet = GameObject.Find("Droplet" + i).transform.GetChild(0).gameObject;
			bool caught = Scenes.HoldTouchOn(droplet.transform, () => !droplet);
			Say((caught ? "caught a droplet: " : "missed a droplet: ") + remaining.text);
		}

		GameObject gate = GameObject.FindGameObjectWithTag("exit");
		Engine.Frame();
		Transform girlfriend = GameObject.FindGameObjectWithTag("gfparent").transform.GetChild(0);
		Say("exit gate opening: " + (gate != null) + ", girlfriend shown: " + girlfriend.gameObject.activeSelf);
		Engine.Run(1f);
		Say("exit gate destroyed: " + (gate == null));

		GameObject clearPanel = canvas.transform.Find("Level Clear Panel").gameObject;
		Scenes.HoldTouchOn(girlfriend, () => clearPanel.activeSelf);
		bool cleared = clearPanel.activeSelf;
		Say("level cleared: " + cleared);
		Say("CircleWorldLevelsUnlocked = " + PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") + ", lifes = " + PlayerPrefs.GetInt("lifes"));

		GameObject.FindGameObjectWithTag("maingameobj").GetComponent<maingamescript>().startNextLevel();
		Engine.Frame();
		Say("Next level loads: " + Application.loadedLevelName);
		return cleared && PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") == 3 ? 0 : 1;
	}
}
