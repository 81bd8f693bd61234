/*
 * Builds the difficulty menu from saved progress and stores the chosen difficulty before loading
 * the game scene. Start locks every panel and then unlocks by the "GameDifficulty" pref: 1 unlocks
 * the first pair, 2 unlocks all. SetDifficulty saves "CurrentDifficulty", starts the matching
 * music and loads levelToLoad.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour {

	public enum Diffficulty
	{
		Normal,
		Nightmare,
		UltraNightmare
	}
	public static Diffficulty gameDifficulty = 0;
	public GameObject[] unlockedUIPanels;
	public GameObject[] lockedUIPanels;

	public string levelToLoad;
	public int gameDifficultyDev;

	// Use this for initialization
	void Start () 
	{
		Debug.Log("Game Difficulty : "+PlayerPrefs.GetInt("GameDifficulty"));
		if(SingleLifeInstance.Instance)
		SingleLifeInstance.Instance.HideLife();
		foreach(GameObject panel in unlockedUIPanels)
		{
			if(panel.activeSelf)
			panel.SetActive(false);
		}
		foreach(GameObject panel in lockedUIPanels)
		{
			panel.SetActive(true);
		}
		// UNLOCK THE NIGHTMARE
		if(PlayerPrefs.GetInt("GameDifficulty") == 1)
		{
			// Requires both arrays to have at least one element.
			unlockedUIPanels[0].SetActive(true);
			lockedUIPanels[0].SetActive(false);
		}
		// UNLOCK THE ULTRA NIGHTMARE
		if(PlayerPrefs.GetInt("GameDifficulty") == 2)
		{
			foreach(GameObject panel in unlockedUIPanels)
			{
				if(!panel.activeSelf)
					panel.SetActive(true);
			}
			foreach(GameObject panel in lockedUIPanels)
			{
				if(panel.activeSelf)
					panel.SetActive(false);
			}
		}


	}



	public void SetDifficulty(int difficulty)
	{
		// Values outside 0–2 change no pref or music, but the level still loads.
		switch(difficulty)
		{
		case 0:
		{
			PlayerPrefs.SetInt("CurrentDifficulty", 0);
			AudioManager.startNormalModeSound();
			break;
		}
		case 1:
		{
			PlayerPrefs.SetInt("CurrentDifficulty", 1);
			AudioManager.startNightmareModeSound();
			break;
		}
		case 2:
		{
			PlayerPrefs.SetInt("CurrentDifficulty", 2);
			AudioManager.startUltraNightmareModeSound();
			break;
		}
		}
		Application.LoadLevel(levelToLoad);
		Debug.Log("Difficulty : "+difficulty);
	}
}
