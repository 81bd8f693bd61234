/*
 * Shows the player's life count and a mm:ss countdown to the next free life, choosing one of two
 * sets of UI elements depending on the loaded scene. Start and OnApplicationFocus both refresh the
 * count from the LifeScript singleton and copy its remaining time. From then on, TimeDecrement
 * runs once a second, counts down locally, asks LifeScript to add a life when the countdown runs
 * out, and redraws the text. The life count itself lives in the static LifeScript.lifes, which is
 * also read by other components.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeObjects : MonoBehaviour
{

	/// <summary>
	/// Seconds until the next life. It is counted down here, reset to 1800 (30 minutes at one tick
	/// per second) and shown as mm:ss.
	/// </summary>
	private float	timetonextlife;
	private int		currentLifes;
    public Text[] Lifes;
    public Text[] lifeTimer;
    public ParticleSystem[] particle;
    public GameObject[] heartImage;
    public bool    debugging;
    /// <summary>
    /// Static, so the value carries across scenes and instances, and it only falls while
    /// SceneManager.extraAds is true.
    /// </summary>
    public static int timeToShowAd = 60;

    System.DateTime oldTime;
    private string oldtimeString;

    private void Awake()
    {
    }

    /// <summary>
    /// When the app regains focus, the life state is read again from LifeScript, so time spent in
    /// the background is picked up.
    /// </summary>
    void OnApplicationFocus(bool status)
    {
        if(status == true)
        {
            Debug.Log("Focus.....");

            MonoSingleton<LifeScript>.instance.GetLife();
            timetonextlife = MonoSingleton<LifeScript>.instance.timetoNextLife;
            DisplayText();
        }
        else
        {
            Debug.Log("Un Focused.....");
        }
    }
    

    // Use this for initialization
    void Start () 
    {
        if(debugging)
        {
            LifeScript.debugging = true;
        }
        else
        {
            LifeScript.debugging = false;
        }
        MonoSingleton<LifeScript>.instance.GetLife();
        timetonextlife = MonoSingleton<LifeScript>.instance.timetoNextLife;
        DisplayText();
        // Ticks every second after a one-second delay; each tick also redraws the text through
        // DisplayText.
        InvokeRepeating("TimeDecrement", 1, 1);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void TimeCalculating()
    {
        
    }

    void TimeDecrement()
    {
        
        if(SceneManager.extraAds == true)
        {
            timeToShowAd--;
        }
        
        // Seven lives is the cap: below it the timer runs, and at or above it the timer is held at
        // 1800 and shows FULL.
        if(LifeScript.lifes < 7)
        {
            timetonextlife--;
            // The check is below zero, not at zero, so the life is awarded on the tick after the
            // display reads 00:00.
            if(timetonextlife < 0)
            {
                MonoSingleton<LifeScript>.instance.AddLife();
                timetonextlife = 1800;
                // Scenes 0 to 6 use element 1 of the particle, lifeTimer, Lifes and heartImage
                // arrays, and any other scene uses element 0. Each array therefore needs at least
                // two entries.
                if(Application.loadedLevel == 0 || Application.loadedLevel == 1 || Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 4 || Application.loadedLevel == 5 || Application.loadedLevel == 6)
                {
                    particle[1].enableEmission = true;
                }
                else
                {
                    particle[0].enableEmission = true;
                }
                // The burst is turned off half a second later by DisableEmission, which makes the
                // same scene check.
                Invoke("DisableEmission", 0.5f);
            }
        }
        else if(LifeScript.lifes >= 7)
        {
            timetonextlife = 1800;
            if(Application.loadedLevel == 0 || Application.loadedLevel == 1 || Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 4 || Application.loadedLevel == 5 || Application.loadedLevel == 6)
            {
                lifeTimer[1].text = "FULL";
            }
            else
            {
                lifeTimer[0].text = "FULL";
            }
        }
        DisplayText();
    }

    void DisableEmission()
    {
        if(Application.loadedLevel == 0 || Application.loadedLevel == 1 || Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 4 || Application.loadedLevel == 5 || Application.loadedLevel == 6)
        {
            particle[1].enableEmission = false;
        }
        else
        {
            particle[0].enableEmission = false;
        }
    }

   void DisplayText()
    {
       if(Application.loadedLevel == 0 || Application.loadedLevel == 1 || Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 4 || Application.loadedLevel == 5 || Application.loadedLevel == 6)
      {
        heartImage[1].SetActive(true);
        heartImage[0].SetActive(false);
        Lifes[1].text = LifeScript.lifes.ToString() + "x";

        // Pads minutes and seconds to two digits. For example, 65 gives 65 % 60 = 5 and 65 / 60 ≈
        // 1.08, so the first branch produces "01:05", while 1800 falls into the second branch and
        // produces "30:00".
        if(timetonextlife % 60 < 10 && timetonextlife/60 < 10)
        {
            lifeTimer[1].text = "0" + Mathf.Floor(timetonextlife/60).ToString("f0") + ":0" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        else if(timetonextlife % 60 <10)
        {
            lifeTimer[1].text = Mathf.Floor(timetonextlife / 60).ToString("f0") + ":0" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        else if(timetonextlife/60 < 10)
        {
            lifeTimer[1].text = "0" + Mathf.Floor(timetonextlife/60).ToString("f0") + ":" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        else
        {
            lifeTimer[1].text = Mathf.Floor(timetonextlife/60).ToString("f0") + ":" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        // FULL overrides the countdown text written just above.
        if(LifeScript.lifes >= 7)
        {
            lifeTimer[1].text = "FULL";
        }
        }
        else
        {
        heartImage[0].SetActive(true);
        heartImage[1].SetActive(false);
        Lifes[0].text = LifeScript.lifes.ToString() + "x";

        if(timetonextlife % 60 < 10 && timetonextlife/60 < 10)
        {
            lifeTimer[0].text = "0" + Mathf.Floor(timetonextlife / 60).ToString("f0") + ":0" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        else if (timetonextlife % 60 < 10)
        {
            lifeTimer[0].text = Mathf.Floor(timetonextlife / 60).ToString("f0") + ":0" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        else if(timetonextlife/60 < 10)
        {
            lifeTimer[0].text = "0" + Mathf.Floor(timetonextlife/60).ToString("f0") + ":" + Mathf.Floor(timetonextlife%60).ToString("f0");
        }
        else
        {
            lifeTimer[0].text = Mathf.Floor(timetonextlife / 60).ToString("f0") + ":" + Mathf.Floor(timetonextlife % 60).ToString("f0");
        }
        if(LifeScript.lifes >= 7)
        {
            lifeTimer[0].text = "FULL";
        }
        }
    }
}
