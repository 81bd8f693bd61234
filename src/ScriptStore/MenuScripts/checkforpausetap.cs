/*
 * Pauses the game when this button is touched or clicked. It shows and animates the pause screen,
 * sets the global and camera pause flags, and hides the button itself. Touches are checked on
 * every platform, while mouse clicks are checked only off Android, BB10 and iPhone. Both paths
 * show an ad once LifeObjects.timeToShowAd has dropped below 0 and then reset it to 60. ispaused
 * follows GlobalStaticVars.isPaused and is cleared when the global flag is cleared.
 */
using UnityEngine;

public class checkforpausetap : MonoBehaviour {

    public bool ispaused;
    public Sprite pausesprite;
    public Sprite playsprite;
    public Transform pausescreen;
    Transform pauseins;
    public Camera mycam;
    public Transform animationscontroler;

    PlayerControllerM player;

	// Use this for initialization
	void Start () {

        // Raycasts use this camera, but the pause flag on followtheplayer is always set through
        // Camera.main.
        if (mycam == null)
            mycam = Camera.main;

        // An object tagged "maingameobj" must exist when Start runs; otherwise GetComponent is
        // called on null and throws.
        player = GameObject.FindGameObjectWithTag("maingameobj").GetComponent<PlayerControllerM>();
	}
	
	// Update is called once per frame
    void Update() {

        foreach (Touch touch in Input.touches)
        {
            // Only touches in the Began phase count, so a finger held down pauses once.
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = mycam.ScreenPointToRay(touch.position);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity) && hit.collider.gameObject.name == this.gameObject.name)
                {
                    if (!ispaused)
                    {
                        if (LifeObjects.timeToShowAd < 0)
                        {
                            MonoSingleton<SceneManager>.instance.ShowAds();
                            LifeObjects.timeToShowAd = 60;
                        }

                        ispaused = true;
                        pausescreen.gameObject.SetActive(true);
                        pausescreen.GetComponent<EnableChildren>().startAnimation();
                        GlobalStaticVars.isPaused = true;
                        Camera.main.GetComponent<followtheplayer>().pausegame = true;
                        AudioManager.playUITapSound();
                        // Deactivating this object also stops its Update, so the reset check below
                        // runs only after the button is active again.
                        gameObject.SetActive(false);
                    }

                }
            }
        }

        // Unlike the touch path, this path also sends an analytics event and plays the animation
        // sound, checks for an ad after pausing, and limits the ray to 1000 units.
        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.BB10Player) && (Application.platform != RuntimePlatform.IPhonePlayer) && (Input.GetMouseButtonDown(0)))
        {
            Ray ray = mycam.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 1000) && hit.collider.gameObject.name == this.gameObject.name)
            {
                if (!ispaused)
                {
                    MonoSingleton<SceneManager>.instance.Analytics("Pause Button Clicked");
                    AudioManager.playUIAnimationsSound();
                    AudioManager.playUITapSound();
                    ispaused = true;
                    pausescreen.gameObject.SetActive(true);
                    pausescreen.GetComponent<EnableChildren>().startAnimation();
                    GlobalStaticVars.isPaused = true;
                    Camera.main.GetComponent<followtheplayer>().pausegame = true;

                    if (LifeObjects.timeToShowAd < 0)
                    {
                        MonoSingleton<SceneManager>.instance.ShowAds();
                        LifeObjects.timeToShowAd = 60;
                    }
                    gameObject.SetActive(false);
                }
            }
        }

        // Once another script clears GlobalStaticVars.isPaused, the local flag is cleared too, so
        // the next tap can pause again.
        if (ispaused)
        {
            if (!GlobalStaticVars.isPaused)
            {
                ispaused = false;
            }
        }
	}
}
