/*
 * Runs a single level scene. Start collects the player, exit gate and every black-hole gate by
 * tag, shows the level number, then sets the player's ball count and start angle after a short
 * delay. When PlayerControllerM raises onGFMet, setUserPrefs records progress in PlayerPrefs for
 * the current difficulty and world. startNextLevel and restartlevel choose which scene to load,
 * sometimes showing an ad first. teleportPlayer and the collider helpers cycle the player through
 * the numbered black holes, keeping the current gate green, the next one red and the rest blue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class maingamescript : MonoBehaviour {
	public delegate void PausedAction();
	public delegate void unPausedAction();
	public static event PausedAction OnPaused;
	public static event PausedAction OnUnPaused;

	public Transform gate;
	/// <summary>
	/// Static copy of levelno set in Start, so it holds the number of the most recently started
	/// level scene.
	/// </summary>
	public static int gameLevel;
	public int levelno;
	/// <summary>
	/// Offset added to levelno when the next scene name is built: levelno 7 with offset 0 loads
	/// "circlelevel8scene-r".
	/// </summary>
	public int constantIncrement;
	private GameObject mainCanvas;
	public GameObject winParts;
	public GameObject levelStartText;
	GameObject exitGate;
	public int playerStartAngle;
	bool isPaused;
	GameObject[] allTheBlackHoles;
	int totalBlackHoles;
	GameObject player;
	public int totalBallsInLevel=3;
	public AudioClip buttonTapClip;

	/// <summary>
	/// Number of the gate the player will enter next; nextBlackHoleNo is the gate after it. Both
	/// start at 1 and 2 and are advanced by teleportPlayer.
	/// </summary>
	public int blackHoleNo=1;
	public int nextBlackHoleNo=2;
	public delegate void PlayButtonClick ();

	public static event PlayButtonClick onPlayClicked;

	void Awake(){
		buttonTapClip = Resources.Load("Cached Audio/UITap") as AudioClip;
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static event from holding a
	/// handler for a disabled or destroyed instance.
	/// </summary>
	void OnEnable ()
	{
		//Register to event
		PlayerControllerM.onGFMet += setUserPrefs;
	}
	
	void OnDisable ()
	{
		//Unregister to event
		
		PlayerControllerM.onGFMet -= setUserPrefs;
	}

    void Start()
    {
        mainCanvas = GameObject.FindGameObjectWithTag("mainCanvas");
        AddScripttoButtons();
        Application.targetFrameRate = 60;

        player = GameObject.FindGameObjectWithTag("Player");
        exitGate = GameObject.FindGameObjectWithTag("exit");
        allTheBlackHoles = GameObject.FindGameObjectsWithTag("BlackHole");
        totalBlackHoles = allTheBlackHoles.Length;
        gameLevel = levelno;
        levelStartText.GetComponent<Text>().text = "Level \n" + levelno;
        // Invoke finds the method by its string name, so renaming delayStart without updating this
        // call silently stops the ball count and angle from being set.
        Invoke("delayStart", 0.1f);
    }

    /// <summary>
    /// Child indices depend on the order of the canvas hierarchy; reordering its children puts the
    /// component on other objects, and a missing index makes GetChild throw.
    /// </summary>
    void AddScripttoButtons()
    {
        if (mainCanvas != null)
        {
            mainCanvas.transform.GetChild(9).transform.GetChild(0).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(8).transform.GetChild(2).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(7).transform.GetChild(1).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(6).transform.GetChild(2).gameObject.AddComponent<SetButtonsInteractable>();
        }
    }

    public void startGame()
    {
        if(onPlayClicked!=null)
        {
            onPlayClicked();
        }
    }
	/// <summary>
	/// For each difficulty the prefix "", "n" or "un" picks the keys. A level's unlock count is
	/// raised to levelno + 1 only when the stored value does not already exceed levelno, so a
	/// replay never lowers it: stored 10 with levelno 12 writes 13, stored 20 leaves 20. Level 50
	/// never writes 51; instead it fires an achievement and unlocks the next world at 1.
	/// </summary>
	void setUserPrefs(){
		if (PlayerPrefs.GetInt("CurrentDifficulty")==0) { 
			if (PlayerPrefs.GetInt("CurrentWorld") == 1) {
				if( PlayerPrefs.GetInt("CircleWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", levelno + 1);
				}

				if (levelno == 50) {
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50circlelevels");
					if( PlayerPrefs.GetInt("SquareWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("SquareWorldLevelsUnlocked", 1);
					}
				}
				else {
				}
			} else if (PlayerPrefs.GetInt("CurrentWorld") == 2) {
				if( PlayerPrefs.GetInt("SquareWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", levelno + 1);
				}
				if (levelno == 50) {
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50squarelevels");
					if( PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("TriangleWorldLevelsUnlocked", 1);
					}
				}
				else {
				}
			} else if (PlayerPrefs.GetInt("CurrentWorld") == 3) {
				if( PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("TriangleWorldLevelsUnlocked", levelno + 1);
				}
				if (levelno == 50) {
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50trianglelevels");
					// Finishing normal triangle level 50 raises GameDifficulty to at least 1 and
					// opens nightmare circle level 1.
					if (PlayerPrefs.GetInt ("GameDifficulty") < 1) {
						PlayerPrefs.SetInt ("GameDifficulty" ,1);
					}
					if (PlayerPrefs.GetInt ("nCircleWorldLevelsUnlocked") < 1) {
						PlayerPrefs.SetInt ("nCircleWorldLevelsUnlocked", 1);
					}
				} else {
				}
			}
		}

		else if(PlayerPrefs.GetInt("CurrentDifficulty")==1){
			if(PlayerPrefs.GetInt("nCurrentWorld")==1){
				if(PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked")>levelno){
					
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("nCircleWorldLevelsUnlocked",levelno+1);
				}
				
				if(levelno==50){
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50nightmarecirclelevels");
					if( PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("nSquareWorldLevelsUnlocked", 1);
					}
				}
				else{
				}
			}
			else if(PlayerPrefs.GetInt("nCurrentWorld")==2){
				if( PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("nSquareWorldLevelsUnlocked",levelno+1);
				}
				if(levelno==50){
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50nightmaresquarelevels");
					if( PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("nTriangleWorldLevelsUnlocked", 1);
					}
				}
				else{
				}
			}
			else if(PlayerPrefs.GetInt("nCurrentWorld")==3){
				if( PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked")>levelno){
					
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("nTriangleWorldLevelsUnlocked",levelno+1);
				}
				if(levelno==50){
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50nightmaretrianglelevels");

					// Unlike the normal branch, GameDifficulty is set to 2 here without checking
					// its current value.
					PlayerPrefs.SetInt ("GameDifficulty" ,2);
					if (PlayerPrefs.GetInt ("unCircleWorldLevelsUnlocked") < 1) {
						PlayerPrefs.SetInt ("unCircleWorldLevelsUnlocked", 1);
					}
				}	 
			}
		}

		else if(PlayerPrefs.GetInt("CurrentDifficulty")==2){
			if(PlayerPrefs.GetInt("unCurrentWorld")==1){
				if(PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked")>levelno){
					
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("unCircleWorldLevelsUnlocked",levelno+1);
				}
				
				if(levelno==50){
					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50ultranightmarecirclelevels");
					if( PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("unSquareWorldLevelsUnlocked", 1);
					}
				}
				else{
				}
			}
			else if(PlayerPrefs.GetInt("unCurrentWorld")==2){
				if( PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("unSquareWorldLevelsUnlocked",levelno+1);
				}
				if(levelno==50){

					SceneManager.instance.UpdateAchivement("com.welverio.dropletjourney.play50ultranightmaresquarelevels");
					if( PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked")>1){
					}
					else{
						PlayerPrefs.SetInt ("unTriangleWorldLevelsUnlocked", 1);
					}
				}
				else{
				}
			}
			else if(PlayerPrefs.GetInt("unCurrentWorld")==3){
				// The last ultra-nightmare world only raises its own unlock count; it has no
				// level-50 branch.
				if( PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked")>levelno){
				}
				else if(levelno!=50){
					PlayerPrefs.SetInt("unTriangleWorldLevelsUnlocked",levelno+1);
				}
			}
		}
		// Runs after every branch, whatever the difficulty or world values are.
		SceneManager.instance.SubmitScore ();
	}
		
	void delayStart(){
		// Gets the PlayerControllerM on the object tagged "Player"; if Start found none, this
		// throws.
		player.GetComponent<PlayerControllerM> ().TotalBalls = totalBallsInLevel;
		player.GetComponent<PlayerControllerM>().BallStartAngle=playerStartAngle;
	}

	public void opengate(){
		// exitGate comes from the "exit" tag in Start and must carry a deleteobject component.
		exitGate.GetComponent<deleteobject> ().finaldooropen ();
	}
	public void startNextLevel()
    {
        SceneManager.instance.Analytics("nextLevel Button Clicked");
        // The shared ad timer is reset to 60 once it has gone negative, so at most one ad is shown
        // per reset.
        if (LifeObjects.timeToShowAd < 0)
        {
            Debug.Log("TimeToShowAd");
            SceneManager.instance.ShowAds();
            LifeObjects.timeToShowAd = 60;
        }
        print ("Current level is " + PlayerPrefs.GetInt ("CurrentWorld"));
		if (PlayerPrefs.GetInt ("CurrentDifficulty") == 0) {
			if (PlayerPrefs.GetInt ("CurrentWorld") == 1) {
				if( PlayerPrefs.GetInt("CircleWorldLevelsUnlocked")<levelno){
				}
				// After level 50, the world counter moves to 2 and the first square-world scene
				// loads; other levels load the next circle scene by number.
				if (levelno == 50) {
					Application.LoadLevel ("squarelevel1scene-r");
					PlayerPrefs.SetInt ("CurrentWorld", 2);
					PlayerPrefs.SetInt ("UnlockedWorld", 2);
					SceneManager.instance.UpdateAchivement ("CompleteCircleWorld");
				} else{
					Application.LoadLevel ("circlelevel" + (levelno + constantIncrement + 1) + "scene-r");
				}
			}
			else if (PlayerPrefs.GetInt ("CurrentWorld") == 2) {
				if (levelno == 50) {
					
					SceneManager.instance.UpdateAchivement ("CompleteSquareWorld");
					PlayerPrefs.SetInt ("CurrentWorld", 3);
					PlayerPrefs.SetInt ("UnlockedWorld", 3);
					Application.LoadLevel ("trianglelevel1scene-r");
				} else{
					Application.LoadLevel ("squarelevel" + (levelno + constantIncrement + 1) + "scene-r");
				}
			} else if (PlayerPrefs.GetInt ("CurrentWorld") == 3) {
				if(levelno!=50){
					Application.LoadLevel ("trianglelevel" + (levelno + constantIncrement + 1) + "scene-r");
				}
				else if (levelno == 50) {


					// GameDifficulty is only raised, so a player who already reached a harder mode
					// keeps it.
					if (PlayerPrefs.GetInt ("GameDifficulty") < 1) {
						PlayerPrefs.SetInt ("GameDifficulty", 1);
					}

					SceneManager.instance.UpdateAchivement ("CompleteTriangleWorld");
					SceneManager.instance.UpdateAchivement ("CompleteStory");


					Application.LoadLevel ("NormalModeEnding");
				}
			}

		}
		else if(PlayerPrefs.GetInt("CurrentDifficulty")==1){
				if(PlayerPrefs.GetInt("nCurrentWorld")==1){
					if(PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked")<levelno){
					}
					if(levelno==50){
						PlayerPrefs.SetInt("nCurrentWorld",2);
						// UnlockedWorld takes values 2 to 7 across all three difficulties, one per
						// world reached beyond the first.
						PlayerPrefs.SetInt("UnlockedWorld",4);
						Application.LoadLevel("nsquarelevel1scene-r");
					}
					else{
						Application.LoadLevel("ncirclelevel"+(levelno+constantIncrement+1)+"scene-r");
					}
				}
				else if(PlayerPrefs.GetInt ("nCurrentWorld")==2 ){
					if(levelno==50){
						PlayerPrefs.SetInt("nCurrentWorld",3);
						PlayerPrefs.SetInt ("UnlockedWorld",5);
						Application.LoadLevel ("ntrianglelevel1scene-r");
					}
					else{
						Application.LoadLevel("nsquarelevel"+(levelno+constantIncrement+1)+"scene-r");
					} 
				}

				else if(PlayerPrefs.GetInt ("nCurrentWorld")==3 ){
					if(levelno!=50){
						Application.LoadLevel("ntrianglelevel"+(levelno+constantIncrement+1)+"scene-r");
					}
				else if(levelno==50)
				{
						if (PlayerPrefs.GetInt ("GameDifficulty") < 2) {
							PlayerPrefs.SetInt ("GameDifficulty", 2);
						}
						SceneManager.instance.UpdateAchivement ("CompleteNightmareLevels");

						Application.LoadLevel ("NightmareModeEnding");
				}
		}
	}

		else if(PlayerPrefs.GetInt("CurrentDifficulty")==2){
			if(PlayerPrefs.GetInt("unCurrentWorld")==1){
				if(PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked")<levelno){
				}
				if(levelno==50){
					PlayerPrefs.SetInt("unCurrentWorld",2);
					PlayerPrefs.SetInt("UnlockedWorld",6);
					Application.LoadLevel("unsquarelevel1scene-r");
				}
				else{
					Application.LoadLevel("uncirclelevel"+(levelno+constantIncrement+1)+"scene-r");
				}
			}
			else if(PlayerPrefs.GetInt ("unCurrentWorld")==2 ){
				if(levelno==50){
					PlayerPrefs.SetInt ("unCurrentWorld",3);
					PlayerPrefs.SetInt ("UnlockedWorld",7);
					Application.LoadLevel ("untrianglelevel1scene-r");
				}
				else{
					Application.LoadLevel("unsquarelevel"+(levelno+constantIncrement+1)+"scene-r");
				} 
			}
		
			else if(PlayerPrefs.GetInt ("unCurrentWorld")==3 ){
				if(levelno!=50){
					Application.LoadLevel("untrianglelevel"+(levelno+constantIncrement+1)+"scene-r");
				}
				else if(levelno==50)
				{
					// Application.LoadLevel takes effect at the end of the frame, so the
					// achievement call after it still runs.
					Application.LoadLevel ("UltraNightmareModeEnding");
					SceneManager.instance.UpdateAchivement ("CompleteUltraNightmareLevels");
				}
			}
		}
	}
	
	public void restartlevel(){
        if(LifeObjects.timeToShowAd < 0)
        {
            SceneManager.instance.ShowAds();
            LifeObjects.timeToShowAd = 60;
        }
		// Reloads the scene by build index, so restarting goes through Start and delayStart again
		// from a fresh scene.
		Application.LoadLevel(Application.loadedLevel);
        SceneManager.instance.Analytics("LevelRestarted");
    }

	public void startSpawningParticles(){
		StartCoroutine (keepSpawningParticles());
		print ("B");
	}

	/// <summary>
	/// Loops until the coroutine is stopped, which happens when this object is destroyed, for
	/// instance by a scene load. Each particle becomes a child of the main camera at a random local
	/// position, x from -12 to 12 and y from -8 to 8. One random factor from 0.4 to 1 sets the
	/// volume and pitch and scales the start speed. Calling startSpawningParticles twice runs two
	/// loops.
	/// </summary>
	IEnumerator keepSpawningParticles(){
		while (true) {
			GameObject go=Instantiate (winParts) as GameObject;
			go.transform.parent=Camera.main.transform;
			go.transform.localPosition=new Vector3 (Random.Range(-12f,12f),Random.Range(-8f,8f) , 19.12f);
			float random=Random.Range(0.4f,1f);
			go.GetComponent<AudioSource>().volume=random;
			go.GetComponent<AudioSource>().pitch=random;
			go.GetComponent<ParticleSystem>().startSpeed*=random;
			yield return new WaitForSeconds(Random.Range(0f,0.5f));
		}
	}

	public void resetAllBlackHolesToInitialPoint(){
		blackHoleNo = 1;
		nextBlackHoleNo = 2;
		// Disabling first and then enabling makes every collider live and repaints every gate for
		// gates 1 and 2.
		disableAllBlackHolesColliders();
		enableAllBlackHolesColliders ();
	}

	/// <summary>
	/// Gates are expected to carry gateNo values 1 to totalBlackHoles. With 3 gates, starting at 1:
	/// jump 1 to 2, then blackHoleNo 2 and next 3; jump 2 to 3, then blackHoleNo 3 and next 1; jump
	/// 3 to 1, then back to 1 and 2. If no gate has a looked-up number, that variable stays null
	/// and the teleport call throws.
	/// </summary>
	public void teleportPlayer(){
		disableAllBlackHolesColliders ();
		int correspondingTeleVertexNo;
		GameObject teleportingIntoBlackHole=null;
		GameObject collidingBlackHoleGameObject=null;
		if (blackHoleNo == totalBlackHoles) {
			correspondingTeleVertexNo=1;
		}
		else{
			correspondingTeleVertexNo = blackHoleNo + 1;
		}
			
		foreach (GameObject x in allTheBlackHoles) {
			if(x.GetComponent<TeleportationGateScript>().gateNo==blackHoleNo){
				collidingBlackHoleGameObject=x;
			}
			if(x.GetComponent<TeleportationGateScript>().gateNo==correspondingTeleVertexNo){
				teleportingIntoBlackHole=x;
			}
		}
		player.GetComponent<PlayerControllerM>().teleportToALocation(teleportingIntoBlackHole.transform.position,collidingBlackHoleGameObject.transform.position,teleportingIntoBlackHole.GetComponent<TeleportationGateScript>().originatingAngle);
		if (blackHoleNo == totalBlackHoles) {   
			blackHoleNo=1; 
			nextBlackHoleNo = 2; 
		} 
		else if(blackHoleNo == totalBlackHoles-1){
				blackHoleNo ++;nextBlackHoleNo=1;
		}
		else{ 

			blackHoleNo ++;nextBlackHoleNo =correspondingTeleVertexNo+1;
			print("Blackhole no is "+blackHoleNo+"Next no is "+nextBlackHoleNo);
		}
		// All gate colliders stay off for one second after the jump, then changeColor turns them
		// back on and repaints.
		Invoke ("changeColor", 1);
	}

	void changeColor(){
		enableAllBlackHolesColliders ();
	}
	void disableAllBlackHolesColliders(){
		foreach (GameObject x in allTheBlackHoles) {
			x.GetComponent<Collider>().enabled=false;
		}
	}
	/// <summary>
	/// Current gate green, next gate red, every other gate blue; colours follow the counters as
	/// they are when this runs.
	/// </summary>
	void enableAllBlackHolesColliders(){
		foreach (GameObject x in allTheBlackHoles) {
			x.GetComponent<Collider>().enabled=true;
			if(x.GetComponent<TeleportationGateScript>().gateNo==blackHoleNo){
				x.GetComponent<TeleportationGateScript>().setGreen();
			}
			else if(x.GetComponent<TeleportationGateScript>().gateNo==nextBlackHoleNo){
				x.GetComponent<TeleportationGateScript>().setRed();
			}
			else{
				x.GetComponent<TeleportationGateScript>().setBlue();
			}
		}
	}

}
