/*
 * One component drives several UI panels and picks its start-up behavior by the GameObject's name
 * (pause, game over, level clear, level start). Button handlers read and change LifeScript's
 * static life count and PlayerDead flag, call StartGameScript and the main game script, or reload
 * scenes. showGameOver hands off to the panel on gameoverUI by calling that panel's own
 * startAnimation. Ads are shown only once LifeObjects.timeToShowAd has dropped below zero, and the
 * counter is then reset to 60.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableChildren : MonoBehaviour {

    public GameObject[] LifeComponents;

    public GameObject[] startingObs;
    public GameObject[] otherObs;
    public StartGameScript sGS;
    public Transform gameoverUI;
    public GameObject[] obsToDisable;
    public GameObject pauseButton;
    public GameObject mainGO;

    private Text PauseText;

    public AudioClip MeetWithGF; 

    private GameObject lifePanel;

    // Use this for initialization
    void Start () {

        // The child indices depend on each panel's hierarchy order: the pause and level clear
        // panels read their Text from child 3, the game over panel from child 2.
        if(gameObject.name.Equals("PausePanel")){
            AudioManager.playUIAnimationsSound();
            PauseText = transform.GetChild(3).GetComponent<Text>();
        }
        else if(gameObject.name.Equals("GameOverPanel")){
            AudioManager.playUIAnimationsSound();
            PauseText = transform.GetChild(2).GetComponent<Text>();
            PauseText.text = "LIVES REMAINING: " + LifeScript.lifes;
        }else if(gameObject.name.Equals("Level Clear Panel")){
            AudioManager.playUIAnimationsSound();
            PauseText = transform.GetChild(3).GetComponent<Text>();
            PauseText.text = "LIVES REMAINING: " + LifeScript.lifes;
        }else if(gameObject.name.Equals("LevelStartPanel")){
            AudioManager.playUIAnimationsSound();
        }
        // This runs for every panel, including names that match none of the branches above.
        SingleLifeInstance.Instance.ShowLife();
        if(gameObject.name == "LevelStartPanel"){
            GetComponent<Animator>().SetBool("EnableUI", true);
        }
        mainGO = GameObject.FindWithTag("maingameobj");
    }
    public void startAnimation(){
        GetComponent<Animator>().SetBool("EnableUI", true);
        foreach(GameObject go in startingObs){
            go.SetActive(true);
        }
    }
    public void enableChildren(){
        // Objects in obsToDisable are switched off first, before the children and otherObs are
        // switched on.
        disableGOs();
        // Iterating a Transform yields only its direct children, so grandchildren keep their own
        // active state.
        foreach(Transform x in transform){
            x.gameObject.SetActive(true);
        }   
        foreach(GameObject x in otherObs){
            x.SetActive(true);
        }
    }
    public void disableChildren(){
        foreach(Transform x in transform){
            x.gameObject.SetActive(false);
        }   
        foreach(GameObject x in otherObs){
            x.SetActive(false);
        }
    }
    public void unPauseGame(){
        SceneManager.instance.Analytics("GameUnPaused");
        SingleLifeInstance.Instance.HideLife();
        sGS.startGame(false, true);
        AudioManager.playUITapSound();
        GetComponent<Animator>().SetBool("EnableUI", false);
    }
    public void StartGame(){
        SceneManager.instance.Analytics("Play Button Clicked");
        // With 0 lives and PlayerDead false, play goes ahead without spending a life. With 0 lives
        // and PlayerDead true, the life panel's child 2 is shown instead. With 2 lives and
        // PlayerDead true, the flag is cleared, MinusSLife is called and the game starts.
        if(LifeScript.lifes > 0 || !LifeScript.PlayerDead){
            if(LifeScript.PlayerDead){
                LifeScript.PlayerDead = false;
                LifeScript.instance.MinusSLife();
            }

            SingleLifeInstance.Instance.HideLife();
            sGS.startGame(true, false);
            gameObject.SetActive(false);
            pauseButton.SetActive(true);
            AudioManager.playUITapSound();
            mainGO.GetComponent<maingamescript>().startGame();
        }else{
            lifePanel = GameObject.FindGameObjectWithTag("LifePanel");
            if(lifePanel != null){
                lifePanel.transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }
    public void restartLevel(){
        SceneManager.instance.Analytics("Restart Button Clicked");
        AudioManager.playUITapSound();
        if(LifeScript.lifes > 0){
            // PlayerDead is set before the reload, so the next StartGame on the reloaded scene
            // spends a life through MinusSLife.
            LifeScript.PlayerDead = true;
            SingleLifeInstance.Instance.HideLife();
            GlobalStaticVars.resetChecks();
			Application.LoadLevel(Application.loadedLevel);
        }else{
            lifePanel = GameObject.FindGameObjectWithTag("LifePanel");
            if(lifePanel != null){
                lifePanel.transform.GetChild(2).gameObject.SetActive(true);
            }
        }

        // The ad check runs whether or not the restart went ahead.
        if(LifeObjects.timeToShowAd < 0) {
            SceneManager.instance.ShowAds();
            LifeObjects.timeToShowAd = 60;
        }
    }

    public void showGameOver(){
        SceneManager.instance.Analytics("Game Over");
        SceneManager.instance.ShowAds();
        // The game over panel starts at zero scale. startAnimation then sets EnableUI on its
        // Animator and activates its startingObs.
        gameoverUI.GetComponent<RectTransform>().localScale = new Vector2(0f, 0f);
        gameoverUI.gameObject.SetActive(true);
        gameoverUI.GetComponent<EnableChildren>().startAnimation();
        SingleLifeInstance.Instance.ShowLife();
        gameObject.SetActive(false);
    }

    public void disableGOs(){
        foreach(GameObject go in obsToDisable){
            go.SetActive(false);
        }
    }
    public void startNextLevel(){
    }

    public void playAttachedSound(){
        GetComponent<AudioSource>().Play();
    }
    public void showMenu(){
        if(LifeObjects.timeToShowAd < 0) {
            SceneManager.instance.ShowAds();
            LifeObjects.timeToShowAd = 60;
        }
        SceneManager.instance.Analytics("MainMenu Button Clicked");
        AudioManager.playUITapSound();
        // This flag makes the next StartGame spend a life, as it does after a restart.
        LifeScript.PlayerDead = true;
        Application.LoadLevel("WorldSelection");
    }
    public void DestroySelf(){
    }

    void Update () {
	
	}
}
