/*
 * Drives a scene's menus, ads, purchases and social features. Awake sums the saved per-world level
 * counters from PlayerPrefs to set an unlocked-world tier, submit milestone achievements and set
 * extraAds, then picks the start screen or the tap-to-start prompt from the static restart flag.
 * Start initializes Unity Ads for the platform, logs the screen to Google Analytics and
 * authenticates with the social service once per process. Ad and purchase results arrive through
 * events subscribed in OnEnable, and the givelife flag carries an interstitial-for-life request to
 * the Chartboost callbacks. Lives, ad removal and sound state are shared with other code through
 * PlayerPrefs and static fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;



public class SceneManager : MonoSingleton<SceneManager>
{

    /// <summary>
    /// Set when a Chartboost interstitial is shown in exchange for a life. A click on the ad
    /// (CacheChartBoost) grants the life and clears it; a dismiss (CloseCharBoost) clears it and
    /// shows a toast instead, so whichever callback runs first decides the outcome.
    /// </summary>
    bool givelife = false;

    GoogleAnalyticsV3 gav3;


    public GameObject Continue;


    /// <summary>
    /// These statics are not reset when Application.LoadLevel reloads the scene, so restartLevel
    /// can leave restart at 1 for the next instance's Awake to read and clear.
    /// </summary>
    public static int gameStart = 0;
    public static int restart = 0;
    /// <summary>
    /// Counts every pauseLevel call, pausing or resuming. Example: pause (1), resume (2), pause
    /// (3), resume (4), pause (5): only the fifth call is a pause with a count above 3, so the ad
    /// shows there and the count returns to 0.
    /// </summary>
    public static int addTimer = 0;


    /// <summary>
    /// True when the total of unlocked levels is at least 20; recomputed in Awake and in
    /// SubmitScore.
    /// </summary>
    public static bool extraAds = false;

    static int gameOverTimer;


    public GameObject gameOverCanvas;
    public bool gamePaused;

    /// <summary>
    /// Tracks the state set by ToggleSound across scene loads; ToggleSound reads this flag rather
    /// than AudioListener.volume.
    /// </summary>
    public static bool soundOff;

    public static int backGroundUsed = 0;

    Camera main;
    GameObject[] orbits;
    GameObject oldSelected;




    public Text HighScorePause;
    public Text HighScoreGameOver;
    public static float HighScore;
    public Text totalScore;

    public Text centerText;

    private GameObject bgObject;
    public GameObject soundImage;
    public Sprite[] Sound;


    public GameObject gameOverScreen;
    public GameObject buyLifeScreen;

    /// <summary>
    /// Static, so only the first PlayButton press in a process shows the tutorial; later presses
    /// load the game scene.
    /// </summary>
    public static int playCount;

    public GameObject tutorialPanel;

    public GameObject ForceTapTutorial;
    public GameObject SimpleTutorial;

    public GameObject StartScreenCanvas;
    public Text coins;
    public Text Lives;
    public Text tapToStart;
    public Color[] TextColor;

    string sceneName;
    GameObject player;

    /// <summary>
    /// Sum of the nine per-world PlayerPrefs counters. Missing keys read as 0, so a fresh install
    /// gives 0.
    /// </summary>
    static int levelsunlocked = 0;
    /// <summary>
    /// Set to 1 after the first Start, so authentication runs once per process.
    /// </summary>
    static int callCallcenter;


    /// <summary>
    /// Protected, so other code cannot call new on it and reaches the object through
    /// MonoSingleton&lt;SceneManager&gt;.instance.
    /// </summary>
    protected SceneManager()
    {
    }


    private void OnApplicationQuit()
    {
    }

    public void showContinue()
    {
        Continue.SetActive(true);
    }


    public void showGameOver()
    {

        Continue.SetActive(false);
        gameOverCanvas.gameObject.SetActive(true);
    }



    /// <summary>
    /// Reapplies landscape-right orientation each time the application regains focus.
    /// </summary>
    void OnApplicationFocus(bool status)
    {
        if (status) {
            Screen.orientation = ScreenOrientation.LandscapeRight;
            Debug.Log("Scene Focused.....");
        } else {
            Debug.Log("Un Focused.....");
        }


    }



    void Awake()
    {


        levelsunlocked = PlayerPrefs.GetInt("SquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked");
        // Lower bounds are exclusive and upper bounds inclusive: 100 gives tier 2, 101 gives tier
        // 3, 120 gives 3. Totals of 50 or less, or above 450, leave any stored UnlockedWorld value
        // unchanged.
        if (levelsunlocked > 50 && levelsunlocked <= 100) {
            PlayerPrefs.SetInt("UnlockedWorld", 2);

        } else if (levelsunlocked > 100 && levelsunlocked <= 200) {


            PlayerPrefs.SetInt("UnlockedWorld", 3);
        } else if (levelsunlocked > 200 && levelsunlocked <= 250) {
            PlayerPrefs.SetInt("UnlockedWorld", 4);

        } else if (levelsunlocked > 250 && levelsunlocked <= 350) {

            PlayerPrefs.SetInt("UnlockedWorld", 5);
        } else if (levelsunlocked > 350 && levelsunlocked <= 400) {


            PlayerPrefs.SetInt("UnlockedWorld", 6);
        } else if (levelsunlocked > 400 && levelsunlocked <= 450) {
            PlayerPrefs.SetInt("UnlockedWorld", 7);
        }

        Debug.Log("Levels Unlocked are " + levelsunlocked);


        // Matches exact totals only, so an achievement is submitted on every Awake while the total
        // equals that number, and is missed if the total passes it between scene loads.
        if (levelsunlocked == 10) {
            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteCircle10Levels");
        } else if (levelsunlocked == 25) {

            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteCircle25Levels");
        } else if (levelsunlocked == 60) {


            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteSquare10Levels");
        } else if (levelsunlocked == 75) {

            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteSquare25Levels");
        } else if (levelsunlocked == 110) {
            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteTriangle10Levels");
        } else if (levelsunlocked == 125) {

            MonoSingleton<SceneManager>.instance.UpdateAchivement("CompleteTriangle25Levels");
        }

        if (levelsunlocked >= 20) {
            extraAds = true;
        } else {
            extraAds = false;
        }


        player = GameObject.FindGameObjectWithTag("Player");

        // Consumes the restart flag, so only the load directly after restartLevel skips the start
        // screen.
        if (Application.loadedLevelName == "gamescene") {

            if (restart == 1) {
                restart = 0;
                StartScreenCanvas.SetActive(false);
                tapToStart.gameObject.SetActive(true);

            } else {
                StartScreenCanvas.SetActive(true);
                tapToStart.gameObject.SetActive(false);
            }

        }
        // logScreen at the end of Start calls into this reference, so a GoogleAnalyticsV3 object
        // must exist in the scene by Awake or that call throws.
        gav3 = FindObjectOfType<GoogleAnalyticsV3>();
        Debug.Log(extraAds);

    }

    /// <summary>
    /// The handlers are subscribed here and removed in OnDisable, so a disabled or destroyed
    /// instance stops receiving purchase, alert and Chartboost callbacks.
    /// </summary>
    private void OnEnable()
    {

        TeensySocialManager.OnRestorePurchasesRequestFinishedEvent += RestoreAllItems;
        TeensySocialManager.OnInAppPurchaseRequestFinishedEvent += OnPurchaseRequestFinished;
        TeensySocialManager.OnNativeAlertButtonClicked += OnAlertButtonClicked;

        Chartboost.didClickInterstitial += CacheChartBoost;
        Chartboost.didDismissInterstitial += CloseCharBoost;

    }

    private void OnDisable()
    {
        TeensySocialManager.OnRestorePurchasesRequestFinishedEvent -= RestoreAllItems;
        TeensySocialManager.OnInAppPurchaseRequestFinishedEvent -= OnPurchaseRequestFinished;
        TeensySocialManager.OnNativeAlertButtonClicked -= OnAlertButtonClicked;

        Chartboost.didClickInterstitial -= CacheChartBoost;
        Chartboost.didDismissInterstitial -= CloseCharBoost;

    }


    /// <summary>
    /// Only button 1 acts. An option pref of 1, set by freeLifeAd, selects the
    /// interstitial-for-life path; any other value starts the ad-removal purchase offered by
    /// RemoveAds. The pref is reset to 0 on every call.
    /// </summary>
    private void OnAlertButtonClicked(int param)
    {
        if (param == 1) {

            Debug.Log("Options Value OnAlert" + PlayerPrefs.GetInt("option"));
            if (PlayerPrefs.GetInt("option") == 1) {


                PlayerPrefs.SetInt("option", 0);

                // With no cached interstitial nothing is shown and givelife stays false, so no
                // life can come from this press.
                if (Chartboost.hasInterstitial(CBLocation.Default)) {

                    Chartboost.showInterstitial(CBLocation.Default);
                    // Caches the next interstitial right after showing this one, so a later
                    // hasInterstitial check can succeed.
                    Chartboost.cacheInterstitial(CBLocation.Default);
                    givelife = true;
                }
            } else {
                TeensySocialManager.getInstance.BuyItemWithID("com.welverio.dropletjourney.removeads");
            }
        }
        PlayerPrefs.SetInt("option", 0);
    }


    void Start()
    {

        // Other platforms, such as the editor, skip initialization here.
        if (Application.platform == RuntimePlatform.Android) {
            Advertisement.Initialize("YOUR_UNITY_ADS_ANDROID_GAME_ID");
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Advertisement.Initialize("YOUR_UNITY_ADS_IOS_GAME_ID");
        }
        if (Application.loadedLevelName == "MainMenu") {
            GoogleAnalyticsV3.instance.LogScreen("MainMenu");


        } else if (Application.loadedLevelName == "gameScene") {
        } else if (Application.loadedLevelName == "BuyPoints") {
            GoogleAnalyticsV3.instance.LogScreen("Points Buy Scene");
        } else if (Application.loadedLevelName == "ShopScene") {
            GoogleAnalyticsV3.instance.LogScreen("Ninja Shop");
        }


        if (Application.loadedLevelName == "PlayScreen") {
            checkSound();
        }
        if (Application.loadedLevelName == "gamescene") {
            bgObject = GameObject.FindGameObjectWithTag("bg");
            checkSound();
        }
        gamePaused = false;

        // The static callCallcenter keeps authentication to the first Start in a process.
        if (callCallcenter != 1) {
            callCallcenter = 1;
            ConnectToGameCenter();

        }
        logScreen(Application.loadedLevelName);

    }



    void Update()
    {

    }


    /// <summary>
    /// Runs through Invoke by method name, so renaming it breaks changeScene without a compile
    /// error. It loads whatever sceneName holds when it runs.
    /// </summary>
    void changeSceneActually()
    {
        ChangeBg();
        Application.LoadLevel(sceneName);
    }



    /// <summary>
    /// Two calls within 0.2 seconds schedule two loads, both using the last name stored.
    /// </summary>
    public void changeScene(string sceneName)
    {
        this.sceneName = sceneName;

        Invoke("changeSceneActually", 0.2f);
    }
    public void ChangeBg()
    {
    }

    /// <summary>
    /// Sets the statics before reloading so the new instance's Awake sees restart == 1 and shows
    /// tap-to-start.
    /// </summary>
    public void restartLevel()
    {
        gameStart = 1;
        restart = 1;

        Application.LoadLevel(Application.loadedLevelName);
    }

    public void StartGame()
    {
    }
    /// <summary>
    /// Toggles the pause state and shows an interstitial on a pause once more than three calls have
    /// accumulated (see addTimer).
    /// </summary>
    public void pauseLevel()
    {
        addTimer++;
        if (gamePaused) {
            gamePaused = false;

        } else {
            gamePaused = true;
            if (addTimer > 3) {
                addTimer = 0;
                ShowAds();
            }
        }
    }

    /// <summary>
    /// Toggles gamePaused like pauseLevel, but without counting calls or showing ads.
    /// </summary>
    public void unpauseLevel()
    {
        if (gamePaused) {
            gamePaused = false;

        } else {
            gamePaused = true;
        }
    }

    /// <summary>
    /// Plays a Unity Ads video whose result goes to ResultCallback; if none is ready, falls back to
    /// a Chartboost interstitial, which grants no life.
    /// </summary>
    public void resumeGame()
    {


        if (Advertisement.IsReady()) {
            var options = new ShowOptions {
                resultCallback = ResultCallback
            };
            Advertisement.Show(null, options);
        } else {
            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

    /// <summary>
    /// Only a fully watched video grants a life and the achievement; skipped or failed results show
    /// a native alert, or a toast on Android.
    /// </summary>
    private void ResultCallback(ShowResult result)
    {
        if (result == ShowResult.Finished) {
            addLife();
            UpdateAchivement("GetFreeLife");

        } else {

            if (Application.platform != RuntimePlatform.Android) {
                TeensySocialManager.getInstance.ShowNativeAlert("Life not given", "Sorry you skipped the video, please watch the complete ad to gain life", "OK", "Cancel");
            } else {
                TeensySocialManager.getInstance.ShowToast("Life not given, Sorry you skipped the video");
            }

            Debug.Log("No award given. Result was :: " + result);
        }
    }


    /// <summary>
    /// Unlike freeLifeAd, the Chartboost branch here adds the life as soon as the interstitial is
    /// shown, without waiting for a click.
    /// </summary>
    public void freeCoinAd()
    {
        if (Advertisement.IsReady()) {
            var options = new ShowOptions {
                resultCallback = ResultCallback
            };
            Advertisement.Show(null, options);
            Debug.Log("Buy free ad");
        } else if (Chartboost.hasInterstitial(CBLocation.Default)) {
            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
            addLife();
        } else {
            if (Application.platform != RuntimePlatform.Android) {
                TeensySocialManager.getInstance.ShowNativeAlert("Ads Not Available", "Sorry no Ads available, try again later", "OK", "Cancel");
            } else {
                TeensySocialManager.getInstance.ShowToast("Ads Not Available");
            }
        }
    }

    /// <summary>
    /// Tries, in order: a Unity Ads video; on iPhone with a Chartboost ad cached, an alert whose
    /// answer is handled by OnAlertButtonClicked; a Chartboost interstitial that grants a life only
    /// on click; otherwise a message. The analytics event is logged in every branch.
    /// </summary>
    public void freeLifeAd()
    {

        if (Advertisement.IsReady()) {
            var options = new ShowOptions {
                resultCallback = ResultCallback
            };
            Advertisement.Show(null, options);
            Debug.Log("Buy free Life");
        } else if (Application.platform == RuntimePlatform.IPhonePlayer && !Advertisement.IsReady() && Chartboost.hasInterstitial(CBLocation.Default)) {
            // Read by OnAlertButtonClicked to tell this alert apart from the ad-removal alert.
            PlayerPrefs.SetInt("option", 1);
            Debug.Log("The Ad Option" + PlayerPrefs.GetInt("option"));

            TeensySocialManager.getInstance.ShowNativeAlert("Ad not available", "Do you want to install other game to get life?", "Cancel", "Download Game");
        } else if (Chartboost.hasInterstitial(CBLocation.Default)) {
            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
            givelife = true;
        } else {
            if (Application.platform != RuntimePlatform.Android) {
                TeensySocialManager.getInstance.ShowNativeAlert("Ads Not Available", "Sorry no Ads available, try again later", "OK", "Cancel");
            } else {
                TeensySocialManager.getInstance.ShowToast("Ads Not Available");
            }
        }
        Analytics("WatchAd");
    }

    public void saveScore()
    {

        if (PlayerPrefs.HasKey("TotalScore")) {
            float tmpScore = PlayerPrefs.GetFloat("TotalScore");

            PlayerPrefs.SetFloat("TotalScore", tmpScore);


        }

    }

    /// <summary>
    /// Format f0 rounds to whole numbers, so 1234.6 shows as 1235.
    /// </summary>
    public void ShowTotalScore()
    {
        if (totalScore != null) {
            totalScore.text = PlayerPrefs.GetFloat("TotalScore").ToString("f0");
        }
    }

    /// <summary>
    /// Delegates the life count to LifeScript and hides the game-over screen.
    /// </summary>
    public void addLife()
    {
        MonoSingleton<LifeScript>.instance.AddLife();
        gameOverScreen.SetActive(false);
    }


    public void minusLifes()
    {
        showLifes();
    }

    /// <summary>
    /// Zero or negative lives show the buy-life screen; any positive count shows the game-over
    /// screen.
    /// </summary>
    public void showLifes()
    {
        Lives.text = "LIFES REMAINING : " + PlayerPrefs.GetInt("lifes").ToString("f0");

        if (PlayerPrefs.GetInt("lifes") > 0) {
            gameOverScreen.SetActive(true);
            buyLifeScreen.SetActive(false);
        } else {
            gameOverScreen.SetActive(false);
            buyLifeScreen.SetActive(true);
        }

    }

    public void PlayButton()
    {
        if (playCount != 1) {
            playCount = 1;


            // These two exact device model strings get the force-tap tutorial; every other model
            // gets the simple one.
            if (SystemInfo.deviceModel == "iPhone8,1" || SystemInfo.deviceModel == "iPhone8,2") {
                tutorialPanel.SetActive(true);
                ForceTapTutorial.SetActive(true);
                SimpleTutorial.SetActive(false);
            } else {
                tutorialPanel.SetActive(true);
                ForceTapTutorial.SetActive(false);
                SimpleTutorial.SetActive(true);
            }
        } else {
            changeScene("gameScene");

        }

    }

    public void Quit()
    {
        Application.Quit();
    }


    /// <summary>
    /// Skipped on the object named BuyLifePanel. Sound[0] is the muted sprite and Sound[1] the
    /// unmuted one; a volume other than exactly 0 or 1 leaves the sprite unchanged.
    /// </summary>
    public void checkSound()
    {
        if (!gameObject.name.Equals("BuyLifePanel")) {
            if (AudioListener.volume == 0) {
                soundImage.GetComponent<Image>().sprite = Sound[0];
            } else if (AudioListener.volume == 1) {
                soundImage.GetComponent<Image>().sprite = Sound[1];

            }
        }
    }



    /// <summary>
    /// Needs Sound to hold at least two sprites and soundImage to have an Image component.
    /// </summary>
    public void ToggleSound()
    {
        if (soundOff) {
            AudioListener.volume = 1;
            soundOff = false;
            soundImage.GetComponent<Image>().sprite = Sound[1];
        } else if (!soundOff) {
            AudioListener.volume = 0;
            soundOff = true;
            soundImage.GetComponent<Image>().sprite = Sound[0];

        }


    }




    /// <summary>
    /// Resets LifeObjects.timeToShowAd to 60 even when ads were removed; a ShowAds pref of 1 marks
    /// a completed ad-removal purchase and suppresses the interstitial.
    /// </summary>
    public void ShowAds()
    {
        LifeObjects.timeToShowAd = 60;

        if (PlayerPrefs.GetInt("ShowAds") != 1) {
            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
            Debug.Log("Charboost Ads");



        }
    }

    /// <summary>
    /// Static version of ShowAds for callers without an instance.
    /// </summary>
    static public void ShowAdsNow()
    {
        LifeObjects.timeToShowAd = 60;

        if (PlayerPrefs.GetInt("ShowAds") != 1) {

            Debug.Log("Charboost Ads");

            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }




    public void BuyItems(string id)
    {

        Debug.Log("1" + id);
        TeensySocialManager.getInstance.BuyItemWithID(id);
        Debug.Log(id);

    }


    /// <summary>
    /// Outside Android, the player confirms through a native alert first; its answer reaches
    /// OnAlertButtonClicked with option 0, which starts the purchase.
    /// </summary>
    public void RemoveAds()
    {
        if (Application.platform != RuntimePlatform.Android) {
            TeensySocialManager.getInstance.ShowNativeAlert("Remove Ads", "Want to remove those pesky ads? For less than the price of half a cup of coffee? Thats a great deal and keeps us working hard for your next cool game!", "Not Now", "Buy");
        } else {
            TeensySocialManager.getInstance.BuyItemWithID("com.welverio.dropletjourney.removeads");
        }
    }

    /// <summary>
    /// A successful ad-removal purchase sets the ShowAds pref that ShowAds and ShowAdsNow check;
    /// the lives pack adds seven lives through LifeScript. Failed purchases change nothing.
    /// </summary>
    void OnPurchaseRequestFinished(string itemsku, bool success)
    {

        float temp_totScore = PlayerPrefs.GetFloat("TotalScore");



        if (success && itemsku == "com.welverio.dropletjourney.removeads") {
            PlayerPrefs.SetInt("ShowAds", 1);

            UpdateAchivement("RemoveAds");


        } else if (success && itemsku == "com.welverio.dropletjourney.fulllifes") {

            UpdateAchivement("BuyLifes");
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
            MonoSingleton<LifeScript>.instance.AddLife();
        }
    }

    public void RateUs()
    {
        Application.OpenURL("https://itunes.apple.com/us/app/droplet-journey/id1063151416?ls=1&mt=8");
    }




    /// <summary>
    /// Tags each event with the current scene name.
    /// </summary>
    public void Analytics(string buttonName)
    {
        Debug.Log("Analytics call");
        AnalyticsHandler.Instance.LogGamerEvent(Application.loadedLevelName, buttonName);
    }



    public void LikeFBPage()
    {
        Application.OpenURL("http://www.facebook.com/examplestudio");
    }

    /// <summary>
    /// Recomputes the unlocked total from PlayerPrefs so the shared text reflects progress saved
    /// since Awake, and picks the store link by platform.
    /// </summary>
    public void ShareHighScore()
    {

        levelsunlocked = PlayerPrefs.GetInt("SquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked");

        if (Application.platform == RuntimePlatform.Android) {
            TeensySocialManager.getInstance.MediaShareWithText("I am on level no " + levelsunlocked + " in Droplet Journey! Think you can beat that? \n Get the game :  https://play.google.com/store/apps/details?id=com.welverio.dropletjourney", "Droplet Journey");
        } else {
            TeensySocialManager.getInstance.MediaShareWithText("I am on level no " + levelsunlocked + " in Droplet Journey! Think you can beat that? \n Get the game :  https://itunes.apple.com/us/app/droplet-journey/id1063151416?ls=1&mt=8", "Droplet Journey");

        }
    }


    void ShareScoreWIthScreenshot()
    {

    }





    void ConnectToGameCenter()
    {
        TeensySocialManager.getInstance.AuthenticateLocalPlayer();
        Debug.Log("Connecting to GameCenter");
    }


    /// <summary>
    /// Reports the unlocked-level total to the leaderboard as the score, and refreshes extraAds
    /// from the same total.
    /// </summary>
    public void SubmitScore()
    {
        Debug.Log("Submit Score Called");

        levelsunlocked = PlayerPrefs.GetInt("SquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("nSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("nTriangleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unCircleWorldLevelsUnlocked") + PlayerPrefs.GetInt("unSquareWorldLevelsUnlocked") + PlayerPrefs.GetInt("unTriangleWorldLevelsUnlocked");

        TeensySocialManager.getInstance.ReportScore(levelsunlocked);

        if (levelsunlocked >= 20) {
            extraAds = true;
        } else {
            extraAds = false;
        }

        Debug.Log("Submit Score Call Ended");
        saveScore();

    }



    /// <summary>
    /// Resets orientation after opening the native leaderboard view.
    /// </summary>
    public void OpenLeaderboards()
    {
        TeensySocialManager.getInstance.ShowLeaderboards();
        Screen.orientation = ScreenOrientation.LandscapeRight;
    }

    public void ShowAchivements()
    {
        TeensySocialManager.getInstance.ShowAchievements();
        Screen.orientation = ScreenOrientation.LandscapeRight;

    }


    /// <summary>
    /// Submits every achievement with the fixed value 100.
    /// </summary>
    public void UpdateAchivement(string achievementName)
    {
        TeensySocialManager.getInstance.SubmitAchievementWithName(100, achievementName, true);

    }

    /// <summary>
    /// Only the ad-removal item is restored; other SKUs are ignored, and an empty array changes
    /// nothing.
    /// </summary>
    void RestoreAllItems(string[] itemsalreadypurchased)
    {

        if (itemsalreadypurchased.Length > 0) {

            for (int i = 0; i < itemsalreadypurchased.Length; i++) {
                string itemsku = itemsalreadypurchased[i];
                if (itemsku.Equals("com.welverio.dropletjourney.removeads")) {
                    PlayerPrefs.SetInt("ShowAds", 1);
                }

            }
        }
    }



    void CloseCharBoost(CBLocation mylcation)
    {
        if (givelife) {

            givelife = false;
            TeensySocialManager.getInstance.ShowToast("Life not given, download to get the life");


        }

    }

    void CacheChartBoost(CBLocation mylocation)
    {
        if (givelife) {
            addLife();
            givelife = false;
        }
        // Overwrites the parameter, so the next interstitial is always cached at the default
        // location.
        mylocation = CBLocation.Default;
        Chartboost.cacheInterstitial(mylocation);
    }

    public void moreGames()
    {
        Application.OpenURL("https://itunes.apple.com/us/developer/example-studio/id0000000000");
    }

    /// <summary>
    /// Logged for every scene, so MainMenu, BuyPoints and ShopScene also receive the named entries
    /// logged earlier in Start.
    /// </summary>
    public void logScreen(string scene)
    {
        
        Debug.Log("screen log" + scene);
        gav3.LogScreen(scene);
    }

    public void RestorePurchases()
    {
        TeensySocialManager.getInstance.RestorePurchases();
    }


}
