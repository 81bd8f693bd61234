/*
 * Runs a level: on start it finds the player, the exit gate and every tagged teleport gate, shows
 * the level number, and 0.1 s later gives the player this level's ball count and start angle. It
 * listens for PlayerControllerM.onGFMet to record level unlocks in PlayerPrefs, and builds the
 * next scene's name from the stored world, the difficulty and levelno. It also steps the player
 * through numbered teleport gates. During a jump it turns off every gate collider, then a second
 * later turns them back on and recolors them. blackHoleNo and nextBlackHoleNo are state shared by
 * teleportPlayer, resetAllBlackHolesToInitialPoint and the recoloring.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class maingamescriptbckup : MonoBehaviour
{


    /// <summary>
    /// Found by tag in Start; if no object carries the tag it stays null and AddScripttoButtons
    /// does nothing.
    /// </summary>
    GameObject mainCanvas;
    public Transform gate;
    public delegate void PausedAction();
    public static event PausedAction OnPaused;
    public static event PausedAction OnUnPaused;

    public delegate void PlayButtonClick();
    public static event PlayButtonClick onPlayClicked;
    public delegate void unPausedAction();
    /// <summary>
    /// Static copy of levelno set in Start, so other code can read the current level without a
    /// reference to this component.
    /// </summary>
    public static int gameLevel;
    public int levelno;
    /// <summary>
    /// Added to levelno + 1 when naming the next scene; with 0, level 12 leads to level 13.
    /// </summary>
    public int constantIncrement;
    public GameObject winParts;
    public GameObject levelStartText;
    private GameObject exitGate;
    public int playerStartAngle;
    private bool isPaused = false;
    private GameObject[] allTheBlackHoles;
    private int totalBlackHoles;
    /// <summary>
    /// Gate numbers start at 1 and wrap after totalBlackHoles; these two counters pick which gates
    /// are colored green and red.
    /// </summary>
    public int blackHoleNo = 1;
    public int nextBlackHoleNo = 2;
    private GameObject player;

    public AudioClip buttonTapClip;

    public int totalBallsInLevel = 3;
    void Awake()
    {
        // Loaded by path from a Resources folder; the as-cast leaves it null if the asset is
        // missing or is not an AudioClip.
        buttonTapClip = Resources.Load("Cached Audio/UITap") as AudioClip;
    }
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static event from calling this
        // component while it is disabled.
        PlayerControllerM.onGFMet += setUserPrefs;
    }
    void OnDisable()
    {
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
        levelStartText.GetComponent<UnityEngine.UI.Text>().text = "Level \n" + levelno;
        // delayStart runs 0.1 s after Start, so the player's ball count and angle are set only
        // after that delay.
        Invoke("delayStart", 0.1f);



    }

    private void AddScripttoButtons()
    {
        if (mainCanvas != null)
        {
            // The indices follow the canvas's child order; reordering children changes which
            // buttons get the component, and a missing index makes GetChild throw.
            mainCanvas.transform.GetChild(9).transform.GetChild(0).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(8).transform.GetChild(2).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(7).transform.GetChild(1).gameObject.AddComponent<SetButtonsInteractable>();
            mainCanvas.transform.GetChild(6).transform.GetChild(2).gameObject.AddComponent<SetButtonsInteractable>();

        }
    }

    public void startGame()
    {
        if (onPlayClicked != null) onPlayClicked();

    }

    /// <summary>
    /// Example: in world 1 with levelno 12 and 10 stored, the stored value becomes 13. If 13 or
    /// more is already stored, it is left alone.
    /// </summary>
    void setUserPrefs()
    {
        // CurrentWorld 1, 2 and 3 use the circle, square and triangle keys; any other value writes
        // nothing.
        if (PlayerPrefs.GetInt("CurrentWorld") == 1)
        {
            if (PlayerPrefs.GetInt("CircleWorldLevelsUnlocked") > levelno) { }
            else if (levelno != 50)
            {

                PlayerPrefs.SetInt("CircleWorldLevelsUnlocked", levelno + 1);

            }
            // Finishing level 50 opens level 1 of the next world; the current world's count is not
            // raised past 50.
            if (levelno == 50)
            {
                PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", 1);
            }
            else { }
        }
        else if (PlayerPrefs.GetInt("CurrentWorld") == 2)
        {
            if (PlayerPrefs.GetInt("SquareWorldLevelsUnlocked") > levelno) { }
            else if (levelno != 50)
            {

                PlayerPrefs.SetInt("SquareWorldLevelsUnlocked", levelno + 1);

            }
            if (levelno == 50)
            {
                PlayerPrefs.SetInt("TriangleWorldLevelsUnlocked", 1);
            }
            else { }
        }
        else if (PlayerPrefs.GetInt("CurrentWorld") == 3)
        {
            // The triangle world has no later world, so level 50 writes nothing here.
            if (PlayerPrefs.GetInt("TriangleWorldLevelsUnlocked") > levelno) { }
            else if (levelno != 50)
            {

                PlayerPrefs.SetInt("TriangleWorldLevelsUnlocked", levelno + 1);
            }
            


        }
    }

    void delayStart()
    {
        // Replaces whatever ball count and start angle the player had with this level's inspector
        // values.
        player.GetComponent<PlayerControllerM>().TotalBalls = totalBallsInLevel;
        player.GetComponent<PlayerControllerM>().BallStartAngle = playerStartAngle;
    }

    public void opengate()
    {
        exitGate.GetComponent<deleteobject>().finaldooropen();

    }

    public void startNextLevel()
    {
        print("Current level is " + PlayerPrefs.GetInt("CurrentWorld"));
        // Difficulty 0 uses plain scene names, 1 uses names prefixed with "n"; any other value
        // loads nothing.
        if (PlayerPrefs.GetInt("CurrentDifficulty") == 0)
        {
            if (PlayerPrefs.GetInt("CurrentWorld") == 1)
            {
                if (levelno == 50)
                {
                    // The world is advanced before loading, so the next level's setUserPrefs and
                    // startNextLevel read world 2.
                    PlayerPrefs.SetInt("CurrentWorld", 2);
                    Application.LoadLevel("squarelevel1scene-r");

                }
                else
                {

                    // Example: levelno 12 and constantIncrement 0 load "circlelevel13scene-r".
                    Application.LoadLevel("circlelevel" + (levelno + constantIncrement + 1) + "scene-r");
                }
            }
            else if (PlayerPrefs.GetInt("CurrentWorld") == 2)
            {
                if (levelno == 50)
                {
                    PlayerPrefs.SetInt("CurrentWorld", 3);
                    Application.LoadLevel("trianglelevel1scene-r");

                }
                else
                {
                    Application.LoadLevel("squarelevel" + (levelno + constantIncrement + 1) + "scene-r");

                }
            }
            else if (PlayerPrefs.GetInt("CurrentWorld") == 3)
            {
                if (levelno != 50)
                {

                    Application.LoadLevel("trianglelevel" + (levelno + constantIncrement + 1) + "scene-r");
                }
                else if (levelno == 50)
                {
                    // After triangle level 50 there is no further world, so the ending scene loads
                    // instead.
                    Application.LoadLevel("NormalModeEnding");
                }
            }
        }
        else if (PlayerPrefs.GetInt("CurrentDifficulty") == 1)
        {
            if (PlayerPrefs.GetInt("CurrentWorld") == 1)
            {
                if (levelno == 50)
                {
                    PlayerPrefs.SetInt("CurrentWorld", 2);
                    Application.LoadLevel("nsquarelevel1scene-r");

                }
                else
                {

                    Application.LoadLevel("ncirclelevel" + (levelno + constantIncrement + 1) + "scene-r");
                }
            }
            else if (PlayerPrefs.GetInt("CurrentWorld") == 2)
            {
                if (levelno == 50)
                {
                    PlayerPrefs.SetInt("CurrentWorld", 3);
                    Application.LoadLevel("ntrianglelevel1scene-r");

                }
                else
                {
                    Application.LoadLevel("nsquarelevel" + (levelno + constantIncrement + 1) + "scene-r");

                }
            }
            else if (PlayerPrefs.GetInt("CurrentWorld") == 3)
            {
                if (levelno != 50)
                {

                    Application.LoadLevel("ntrianglelevel" + (levelno + constantIncrement + 1) + "scene-r");
                }
                else if (levelno == 50)
                {
                    Application.LoadLevel("NightmareModeEnding");
                }
            }
        }

    }

    public void restartlevel()
    {
        // Reloading the current scene by index resets all of its objects, this component included.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void startSpawningParticles()
    {
        StartCoroutine(keepSpawningParticles());
        print("B");

    }

    /// <summary>
    /// The loop has no exit; spawning goes on until the coroutine is stopped or this object is
    /// disabled or destroyed.
    /// </summary>
    IEnumerator keepSpawningParticles()
    {
        while (true)
        {
            GameObject go = Instantiate(winParts) as GameObject;
            go.transform.parent = Camera.main.transform;
            // Each burst is parented to the main camera and placed at a random offset in front of
            // it, so it moves with the view.
            go.transform.localPosition = new Vector3(Random.Range(-12f, 12f), Random.Range(-8f, 8f), 19.12f);
            // One random factor drives volume, pitch and speed together. Example: 0.5 gives half
            // volume, half pitch and half the start speed.
            float customvalue = Random.Range(0.4f, 1f);
            go.GetComponent<AudioSource>().volume = customvalue;
            go.GetComponent<AudioSource>().pitch = customvalue;
            go.GetComponent<ParticleSystem>().startSpeed *= customvalue;
            // Waits a random 0–0.5 s between spawns.
            yield return new WaitForSeconds(Random.Range(0f, 0.5f));


        }
    }

    /// <summary>
    /// Restores the numbering to gate 1 and gate 2; disabling and then enabling the colliders
    /// reapplies the colors for those numbers.
    /// </summary>
    public void resetAllBlackHolesToInitialPoint()
    {
        blackHoleNo = 1;
        nextBlackHoleNo = 2;

        disableAllBlackHolesColliders();
        enableAllBlackHolesColliders();
    }

    public void teleportPlayer()
    {

        // The gate colliders stay off until changeColor runs one second later.
        disableAllBlackHolesColliders();
        int nextBlackHole;
        // The gate after the last one wraps back to gate 1.
        if (blackHoleNo == totalBlackHoles)
        {
            nextBlackHole = 1;
        }
        else
        {
            nextBlackHole = blackHoleNo + 1;
        }
        GameObject greenHole = null, redHole = null;
        // Gates are matched by gateNo. If no gate has the wanted number, greenHole or redHole
        // stays null and the teleport call throws.
        foreach (GameObject currentBlackHole in allTheBlackHoles)
        {
            if (currentBlackHole.GetComponent<TeleportationGateScript>().gateNo == blackHoleNo)
            {
                redHole = currentBlackHole;
            }

            if (currentBlackHole.GetComponent<TeleportationGateScript>().gateNo == nextBlackHole)
            {
                greenHole = currentBlackHole;
            }

        }
        // Sends the player to the next gate's position, passing the current gate's position and
        // the next gate's originatingAngle.
        player.GetComponent<PlayerControllerM>().teleportToALocation(greenHole.transform.position, redHole.transform.position, greenHole.GetComponent<TeleportationGateScript>().originatingAngle);
        // Example with 3 gates: from 2 the counters become 3 and 1; from 3 they reset to 1 and 2;
        // from 1 they become 2 and 3.
        if (blackHoleNo == totalBlackHoles)
        {
            blackHoleNo = 1;
            nextBlackHoleNo = 2;
        }

        else if (blackHoleNo == (totalBlackHoles - 1))
        {
            blackHoleNo++;
            nextBlackHoleNo = 1;

        }
        else
        {
            blackHoleNo++;
            nextBlackHoleNo = nextBlackHole + 1;
            print("Blackhole no is " + blackHoleNo + "Next no is " + nextBlackHoleNo);

        }
        // Gate collisions come back, with new colors, one second after the jump.
        Invoke("changeColor", 1);


    }

    private void changeColor()
    {

        enableAllBlackHolesColliders();
    }

    private void disableAllBlackHolesColliders()
    {
        foreach (GameObject currentBlackHole in allTheBlackHoles)
        {
            currentBlackHole.GetComponent<Collider>().enabled = false;


        }
    }



    private void enableAllBlackHolesColliders()
    {
        foreach (GameObject currentBlackHole in allTheBlackHoles)
        {
            currentBlackHole.GetComponent<Collider>().enabled = true;
            // The gate numbered blackHoleNo turns green, the one numbered nextBlackHoleNo turns
            // red, and all others turn blue.
            if (currentBlackHole.GetComponent<TeleportationGateScript>().gateNo == blackHoleNo)
            {
                currentBlackHole.GetComponent<TeleportationGateScript>().setGreen();
            }
            else if (currentBlackHole.GetComponent<TeleportationGateScript>().gateNo == nextBlackHoleNo)
            {
                currentBlackHole.GetComponent<TeleportationGateScript>().setRed();
            }
            else
            {
                currentBlackHole.GetComponent<TeleportationGateScript>().setBlue();
            }

        }
    }


}
