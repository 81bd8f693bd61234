using UnityEngine;

public class GlobalStaticVars : MonoBehaviour 
{
	public static bool isPaused = false;
	public static bool isGameStarted;
	public static bool isGameEnded;
	// Use this for initialization
	void Start () {
	
	}
	
	public static void resetChecks ()
	{
		isPaused = false;
		isGameStarted = false;
		isGameEnded = false;
	}
	// Update is called once per frame
	void Update () 
	{
	
	}

	public static void loadLevel(int levelNo)
	{
		Application.LoadLevel (levelNo);
	}
}
