/*
 * Runs a three-beat countdown on a UI Text, then starts or resumes play. Start clears the text and
 * hides the parent Image; startGame shows the Image and launches one coroutine. Each coroutine
 * shows 3, 2, 1 a second apart with a sound, then hides the display, resets Counter, and calls the
 * player's startGame or clears the pause flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class StartGameScript : MonoBehaviour 
{
	private Text GameStartText;
	/// <summary>
	/// Shared by both coroutines and reset to 3 after each, so every countdown shows 3, 2, 1.
	/// </summary>
	private int  Counter = 3;
	private PlayerControllerM playerScript;
	// Use this for initialization
	void Start () 
	{
		GameStartText = GetComponent<Text>();
		GameStartText.text = string.Empty;
		transform.parent.GetComponent<Image>().color =  new Color(1.0f, 1.0f, 1.0f, 0.0f);
		playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerControllerM>();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void startGame(bool levelStart, bool Resume)
    {
        transform.parent.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (levelStart) 
        {
            StartCoroutine(startThisGame()); 
        }
        else if (Resume)
        {
            StartCoroutine(unPauseThisGame());
        }
    }
	
    IEnumerator unPauseThisGame()
    {
        playerScript.gameAboutToUnpause     = true;
		
		while(Counter > 0)
		{
			GameStartText.text = string.Empty + Counter;
			Counter --;
            GetComponent<AudioSource>().Play();
            yield return new WaitForSeconds(1.0f);
        }
              Camera.main.GetComponent<followtheplayer>().pausegame = false;
        GlobalStaticVars.isPaused = false;
        GameStartText.text = string.Empty;
        transform.parent.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		Counter = 3;
        playerScript.gameAboutToUnpause = false;

    }

	IEnumerator startThisGame () 
	{
        playerScript.gameAboutToStart     = true;
		
		while(Counter > 0)
		{
			GameStartText.text = string.Empty + Counter;
			Counter --;
            GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1.0f);
		}
		GameStartText.text = string.Empty;
		transform.parent.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		Counter = 3;
		playerScript.startGame();
		
		
	}
}
