/*
 * Drives the player ball: it moves at a fixed speed along an integer angle in degrees, and
 * touches, mouse clicks, arrow keys or a joystick steer that angle. Update reads input and sorts
 * each tap into a left or right press. FixedUpdate then turns those presses into a new angle and
 * velocity. Collisions cost health and respawn the ball, triggers count caught droplets or clear
 * the level, and teleportToALocation runs a two-stage coroutine that shrinks the ball into one
 * point and grows it out at another. Static events tell listeners about pause, unpause, death and
 * level clear.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerControllerM : MonoBehaviour {
	/// <summary>
	/// Prefab spawned at the ball's position on every collision with anything not tagged
	/// SimpleRubble, before the damage guard is checked.
	/// </summary>
	public GameObject deadSplash;
	public delegate void GirlFriendMet();
	public delegate void PlayButtonClick();
	public delegate void PausedAction();
	public delegate void unPausedAction();
	public delegate void PlayerDead();
	/// <summary>
	/// Static events are shared by every instance, so subscribers receive them no matter which
	/// player object raised them; each is raised only after a null check.
	/// </summary>
	public static event PausedAction OnPaused;
	public static event PausedAction OnUnPaused;
	public static event PlayButtonClick onPlayClicked;
	public static event PlayerDead onPlayerDead;
	public static event GirlFriendMet onGFMet;

	/// <summary>
	/// Cleared when the level-clear trigger is hit; while false, Update holds velocity at zero and
	/// ignores touch input.
	/// </summary>
	bool canFollowFinger;
	private Transform splasher;
	private Transform maingameobj;
	private Transform deathpart;
	private int ballangle;
	public int BallAngle{
		get{
			return ballangle;
		}
		set{
			ballangle = value;
		}
	}
	private int ballstartangle;
	/// <summary>
	/// Setting the start angle also resets the current angle; a collision later restores the
	/// current angle from this value.
	/// </summary>
	public int BallStartAngle{
		get{
			return ballstartangle;
		}
		set{
			ballstartangle = value;
			ballangle = value;
		}
	}
	private bool touchedleft;
	private bool touchedright;
	private Vector3 startpos;
	/// <summary>
	/// Ball speed in world units per second; Start raises it from 10 to 13 when the stored
	/// difficulty is 2.
	/// </summary>
	int initialvelocity=10;
	/// <summary>
	/// Three hits end the game; updatehealth maps the values 2, 1 and 0 to the three health icons.
	/// </summary>
	int playerhealth=3;
	private int ballscaught;
	int totalballs= 3;
	private bool gameover;
	private bool gameended;
	private bool levelcleared;
	private bool gamestarted;
	public bool GameStarted {
		get {
			return gamestarted;
		}
	}

	public bool gameAboutToStart=false;
	public bool gameAboutToUnpause=false;

	private Rigidbody myRb;
	private bool velocityset;
	private bool collisionwithwalldetected;

	private Transform health1;
	private Transform health2;
	private Transform health3;

	private bool ishealth1removed;
	private bool ishealth2removed;
	private bool ishealth3removed;

	private Transform pausebutton;
	private Vector2 pausespeed;

	private bool ispaused;
	private Camera secondaryuicam;
	private GameObject gameoverUI;
	private Text pauseUI;
	private GameObject levelClearUI;
	private GameObject blipPrefab;

	private bool isTeleporting;
	private GameObject enteringParts;
	private GameObject exitingParts;

	public bool isGettingInputFromJoyStick;
	public EasyJoystick rightJoyStick;

	private RemainingDropletsUiScript remainingBallsGO;
	/// <summary>
	/// Needs remainingBallsGO and pauseUI, which are assigned in loadResources, so it must be set
	/// only after Start has run.
	/// </summary>
	public int TotalBalls {
		set {
			totalballs = value;
			remainingBallsGO.TotalDropsInScene = value;
			pauseUI.text = "Droplets Remaining: " + (totalballs - ballscaught);
		}
	}


	/// <summary>
	/// The value 9999 marks "no finger"; a touch that ends only clears the side whose stored finger
	/// id matches it.
	/// </summary>
	private int lefttouchid = 9999;
	private int righttouchid = 9999;
	private Vector3 newTouchPos = Vector3.zero;
	private bool isUserUsingNewTouchSystem = true;
	private GameObject trailPart;
	private ArrayList trailParticles;
	/// <summary>
	/// Teleport animation step per fixed update; 1 / 0.04 gives about 25 physics steps for each
	/// half of the animation.
	/// </summary>
	private float incrementVal = 0.04f;
	private float progress;

	private Vector3 TeleportPoint;
	private Vector3 TeleportedPoint;

	private float trailSize;
	private float trailTime;
	private float originateAngle;

	// Use this for initialization
	void Start () {
		// trailTime is captured here so that unpausegame can restore the trail after pausegame
		// sets it to infinity.
		Application.targetFrameRate = 60;
		startpos = transform.position;
		canFollowFinger = true;
		loadResources ();
		if (PlayerPrefs.GetInt ("CurrentDifficulty") == 2)
			initialvelocity = 13;
		GetComponent<TrailRenderer> ().sortingLayerID = GetComponent<SpriteRenderer> ().sortingLayerID;
		trailTime = GetComponent<TrailRenderer> ().time;
		myRb = GetComponent<Rigidbody>();
		// Without joystick input, the tagged joystick is found and hidden. With it, the joystick
		// is looked up unconditionally, so the tagged object must exist.
		if (!isGettingInputFromJoyStick) {
			if (GameObject.FindGameObjectWithTag ("joystick") != null)
				rightJoyStick = GameObject.FindGameObjectWithTag ("joystick").GetComponent<EasyJoystick> ();
			if (rightJoyStick != null)
				rightJoyStick.gameObject.SetActive (false);
		} else
			rightJoyStick = GameObject.FindGameObjectWithTag ("joystick").GetComponent<EasyJoystick> ();
	}

	void loadResources() {
		// Every UI and prefab reference used later is resolved here, so all of them are null until
		// Start has run.
		blipPrefab = Resources.Load ("tap blip") as GameObject;
		trailPart = Resources.Load ("ColliderWalls/colliderwallprefab") as GameObject;
		deathpart = (Resources.Load ("gameassets/obstaclesprefabs/deathparticles")as GameObject).transform;
		splasher = (Resources.Load ("gameassets/obstaclesprefabs/dotcatchingsplash") as GameObject).transform;
		enteringParts = Resources.Load ("Prefabs/reworked/TriangleWorld/Teleportation/EnteringParticles") as GameObject;
		exitingParts = Resources.Load ("Prefabs/reworked/TriangleWorld/Teleportation/ExitingParticles") as GameObject;
		maingameobj = GameObject.FindGameObjectWithTag("maingameobj").transform;
		pausebutton = GameObject.FindGameObjectWithTag ("UICam").transform.findChildInHirarchyWithName ("paused");
		pausebutton.gameObject.SetActive (false);
		secondaryuicam = GameObject.FindGameObjectWithTag ("UICam").GetComponent<Camera> ();
		pauseUI = GameObject.FindGameObjectWithTag ("mainCanvas").transform.findChildInHirarchyWithName ("PausePanel").gameObject.transform.findChildInHirarchyWithName ("Text").GetComponent<Text> ();
		gameoverUI = GameObject.FindGameObjectWithTag ("mainCanvas").transform.findChildInHirarchyWithName ("DropletLost").gameObject;
		levelClearUI = GameObject.FindGameObjectWithTag ("mainCanvas").transform.findChildInHirarchyWithName ("Level Clear Panel").gameObject;
		health1 = GameObject.FindGameObjectWithTag ("UICam").transform.findChildInHirarchyWithName ("circle-2");
		health2 = GameObject.FindGameObjectWithTag ("UICam").transform.findChildInHirarchyWithName ("circle-3");
		health3 = GameObject.FindGameObjectWithTag ("UICam").transform.findChildInHirarchyWithName ("circle-4");
		remainingBallsGO = GameObject.FindGameObjectWithTag ("UICam").transform.findChildInHirarchyWithName ("Droplets Remaining").GetComponent<RemainingDropletsUiScript>();

	}

	/// <summary>
	/// Stores the current velocity and stops the ball. An infinite trail time keeps the trail from
	/// fading while paused; unpausegame restores both.
	/// </summary>
	public void pausegame() {
		if (OnPaused != null)
			OnPaused ();

		ispaused = true;
		pausespeed = myRb.velocity;
		GetComponent<TrailRenderer>().time = Mathf.Infinity;
		myRb.velocity = new Vector2 (0, 0);
	}

	public void unpausegame() {
		if (OnUnPaused != null) 
			OnUnPaused ();
		ispaused = false;
		GetComponent<TrailRenderer>().time = trailTime;
		myRb.velocity = pausespeed;
	}

	void actuallyUnpauseGame() {
	}

	// Update is called once per frame
	void Update () {
		// While teleporting, the coroutines own position and velocity, so all input and velocity
		// handling is skipped.
		if (isTeleporting == false) {
			if (ispaused == true || levelcleared == true) {
				myRb.velocity = new Vector2 (0,0);
			}
			if (canFollowFinger == false) {
				myRb.velocity = new Vector2 (0,0);
			}
			// The launch happens once: velocityset latches after the first frame in which the game
			// has started, sending the ball along ballangle. For example, an angle of 90 gives
			// velocity (0, 10).
			if (gamestarted == true && velocityset == false && canFollowFinger == true) {
				velocityset = true;
				Vector2 ballvelocity= new Vector2 (initialvelocity *Mathf.Cos (Mathf.Deg2Rad * ballangle), initialvelocity *Mathf.Sin (Mathf.Deg2Rad * ballangle));
				myRb.velocity=new Vector3(ballvelocity.x,ballvelocity.y,0);
			} 
			// gameended latches, so opengate is called only once, even though ballscaught stays
			// equal to totalballs on later frames.
			if (ballscaught == totalballs && gameended == false) {
				gameended = true;
				maingameobj.GetComponent<maingamescript>().opengate();
			}
			foreach (Touch tch in Input.touches) {
				if (tch.phase == TouchPhase.Began) {
					if (canFollowFinger == true) {
						// A raycast from the UI camera filters out taps on the object named
						// "paused", so pressing pause does not also steer the ball.
						Ray ray = secondaryuicam.ScreenPointToRay (tch.position);
						RaycastHit hit;
						hit= new RaycastHit ();
						if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
							if (hit.collider.gameObject.name == "paused") {
								continue;
							}
						}
						if (gamestarted) {
							newTouchPos = Camera.main.ScreenToWorldPoint (tch.position);
							CreateBlipAtUserTap (Camera.main.ScreenToWorldPoint (tch.position));
							// Taps left of the camera centre set the left press and taps to the
							// right set the right press. Both are ignored unless the camera is
							// following and the game is not paused, cleared or over.
							if (newTouchPos.x < Camera.main.transform.position.x && Camera.main.GetComponent<followtheplayer> ().setcam == true && ispaused == false && levelcleared == false && gameover == false) {
								touchedleft = true;
								lefttouchid = tch.fingerId;
							} else if (Camera.main.GetComponent<followtheplayer> ().setcam == true && ispaused==false&&levelcleared==false && gameover == false) {
								touchedright = true;
								righttouchid = tch.fingerId;
							} 
						}

					}
				}
			}
			foreach (Touch tch in Input.touches) {
				if (tch.phase == TouchPhase.Stationary) {
					if (canFollowFinger == true) {
						newTouchPos = Camera.main.ScreenToWorldPoint (tch.position);
					}
				}
			}
			foreach (Touch tch in Input.touches) {
				if (tch.phase == TouchPhase.Moved) {
					if (canFollowFinger == true) {
						newTouchPos = Camera.main.ScreenToWorldPoint (tch.position);
					}
				}
			}
			foreach (Touch tch in Input.touches) {
				if (tch.phase == TouchPhase.Ended) {
					if (canFollowFinger == true) {
						if (tch.fingerId == lefttouchid) {
							touchedleft = false;
							lefttouchid = 9999;
						} else if (tch.fingerId == righttouchid) {
							touchedright = false;
							righttouchid = 9999;
						}
						// The count still includes the touch that is ending, so a count of 1 means
						// the last finger is lifting and the aim trail is removed.
						if (Input.touchCount == 1) {
							if (trailParticles != null && trailParticles.Count > 0) {
								foreach (GameObject go in trailParticles) {
									Destroy (go);
								}
								trailParticles.Clear ();
							}

						}
					}
				}
			}
			// In the editor, the mouse position overwrites newTouchPos every frame, and the arrow
			// keys can force a left or right press regardless of the cursor.
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
				newTouchPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.RightArrow)) {
					if (levelcleared == false) {
						Ray ray = secondaryuicam.ScreenPointToRay (Input.mousePosition);
						RaycastHit hit;
						hit= new RaycastHit ();
						if (!Physics.Raycast (ray, out hit, Mathf.Infinity) || hit.collider.gameObject.name != "paused") {
							if (gamestarted) {
								CreateBlipAtUserTap (Camera.main.ScreenToWorldPoint (Input.mousePosition));
								if (Camera.main.ScreenToWorldPoint (Input.mousePosition).x < Camera.main.transform.position.x || Input.GetKeyDown (KeyCode.LeftArrow)) {
									if (Camera.main.GetComponent<followtheplayer> ().setcam == true && ispaused == false) {
										touchedleft = true;
									}
								} else if (Camera.main.ScreenToWorldPoint (Input.mousePosition).x > Camera.main.transform.position.x || Input.GetKeyDown (KeyCode.RightArrow)) {
									if (Camera.main.GetComponent<followtheplayer> ().setcam == true && ispaused == false) {
										touchedright = true;
									}
								} 
							}
						}

					}

				}
				if (Input.GetMouseButtonUp (0)) {
					touchedleft = false;
					touchedright = false;
					if (trailParticles != null && trailParticles.Count > 0) {
						foreach (GameObject go in trailParticles) {
							Destroy (go);
						}
						trailParticles.Clear ();
					}
				}
				if (Input.GetKeyUp (KeyCode.LeftArrow)) {
					touchedleft = false;
				}
				if (Input.GetKeyUp (KeyCode.RightArrow)) {
					touchedright = false;
				}
			}
		}
	}

	private void CreateBlipAtUserTap(Vector3 tapPos) {
		Instantiate (blipPrefab, new Vector3 (tapPos.x, tapPos.y, transform.position.z), Quaternion.identity);
	}
	public void startGame() {
		gamestarted = true;
	}
	/// <summary>
	/// With the new touch system, either press steers toward the finger or joystick. The older path
	/// rotates the ball 3 degrees per physics step only while exactly one side is held.
	/// </summary>
	void FixedUpdate() {
		if (isTeleporting == false) {
			if (isUserUsingNewTouchSystem == false) {
				if (touchedleft == true && touchedright == false) {
					changevelocitycounter ();
				}
				if (touchedright == true && touchedleft == false) {
					changevelocityclock ();
				}
			} else {
				if (isGettingInputFromJoyStick) {
					if (touchedleft == true || touchedright == true) {
						calculateAngleFromJoyStick ();
					}
				} else {
					if (touchedleft == true || touchedright == true) {
						if (canFollowFinger)
							followTheFinger ();
					}
				}

			}
		}
	}

	/// <summary>
	/// Negative Atan2 results become 360 + angle. For example, -90 goes to 180 + (180 - 90) = 270,
	/// keeping ballangle within 0 to 360.
	/// </summary>
	public void calculateAngleFromJoyStick() {
		float angle = Mathf.Rad2Deg * Mathf.Atan2(rightJoyStick.JoystickAxis.y, rightJoyStick.JoystickAxis.x);
		if (angle < 0) { //convert negative angles into values > 180.
			float posAngle = 180 + angle;
			angle = 180 + posAngle;
		}
			ballangle = (int)angle;
		Vector2 ballvelocity= new Vector2 (initialvelocity *Mathf.Cos (Mathf.Deg2Rad * angle), initialvelocity *Mathf.Sin (Mathf.Deg2Rad * angle));
			myRb.velocity = ballvelocity;
		
	}
	/// <summary>
	/// The velocity uses the angle before the 3 degree step, so each turn takes effect on the next
	/// physics step. Going below 0 wraps, for example 1 becomes -2, then 358.
	/// </summary>
	void changevelocityclock() {
		if (playerhealth > 0) {
			Vector2 ballvelocity = new Vector2 (initialvelocity * Mathf.Cos (Mathf.Deg2Rad * ballangle), initialvelocity * Mathf.Sin (Mathf.Deg2Rad * ballangle));
			ballangle = ballangle - 3;
			if (ballangle < 0)
				ballangle = ballangle + 360;
			myRb.velocity = ballvelocity;
		}
	}
	/// <summary>
	/// Wraps only above 360, so 360 itself is kept. For example, 358 becomes 361, then 1.
	/// </summary>
	void changevelocitycounter() {
		if (playerhealth > 0) {
			Vector2 ballvelocity = new Vector2 (initialvelocity * Mathf.Cos (Mathf.Deg2Rad * ballangle), initialvelocity * Mathf.Sin (Mathf.Deg2Rad * ballangle));
			ballangle = ballangle + 3;
			if (ballangle > 360)
				ballangle = ballangle - 360;
			myRb.velocity = ballvelocity;
		}
	}

	/// <summary>
	/// Inside 0.5 units of the finger the ball keeps its last heading. Atan2 of player minus touch
	/// points away from the finger, and adding 180 reverses it. With the touch directly right,
	/// Atan2 gives 180, plus 180 is 360, so the velocity is (10, 0). The int cast truncates the
	/// angle.
	/// </summary>
	void followTheFinger() {
		if (((Vector2)transform.position - (Vector2)newTouchPos).magnitude > 0.5f) {
			CreateTrail ();
			ballangle =(int) (Mathf.Rad2Deg * Mathf.Atan2 (transform.position.y - newTouchPos.y, transform.position.x - newTouchPos.x));
			ballangle = ballangle + 180;
			Vector2 ballvelocity = new Vector2 (initialvelocity * Mathf.Cos (Mathf.Deg2Rad * ballangle), initialvelocity * Mathf.Sin (Mathf.Deg2Rad * ballangle));
			myRb.velocity = ballvelocity;
		}
	}

	/// <summary>
	/// The aim line runs from the ball toward the finger at the ball's depth. It stops at the first
	/// hit on the Obstacles layer, or on Spikey if Obstacles misses, because the || skips the
	/// second raycast. A hit also tints the line.
	/// </summary>
	void CreateTrail() {
		Vector3 trialPointVector = new Vector3 (newTouchPos.x, newTouchPos.y, transform.position.z);
		Debug.DrawRay (transform.position, trialPointVector - transform.position, Color.red, 0.1f);
		Ray ray = new Ray ();
		ray = new Ray (transform.position, trialPointVector - transform.position);
		RaycastHit hit;
		hit = new RaycastHit ();

		if (Physics.Raycast (ray, out hit, (trialPointVector - transform.position).magnitude, LayerMask.GetMask ("Obstacles")) ||
		    Physics.Raycast (ray, out hit, (trialPointVector - transform.position).magnitude, LayerMask.GetMask ("Spikey"))) {
			CreateParticlesNew (transform.position, hit.point, true);
		} else {
			CreateParticlesNew (transform.position, trialPointVector, false);
		}
	}

	/// <summary>
	/// Rebuilds the line every call: the old pieces are destroyed, then one piece is placed per
	/// whole world unit, rotated along the line. A length of 3.7 truncates to 3, giving pieces 1, 2
	/// and 3 units from the start; a length under 1 gives none.
	/// </summary>
	void CreateParticlesNew(Vector3 startPoint, Vector3 endPoint, bool isColliding) {
		GameObject go;
		if (trailParticles != null && trailParticles.Count > 0) {
			foreach (GameObject gameObject in trailParticles) {
				Destroy (gameObject);
			}
			trailParticles.Clear ();
		}
		trailParticles = new ArrayList ();
		int distanceOfTrail = (int)(endPoint - startPoint).magnitude;
		int incVal = 1;
		Vector3 normalized = (endPoint - startPoint).normalized / incVal;
		for(int i = 1 ; i <= distanceOfTrail * incVal ; i ++) {
			go =  Instantiate (trailPart, startPoint + normalized * i / incVal, Quaternion.identity) as GameObject;
			go.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, Mathf.Rad2Deg * Mathf.Atan2 ((endPoint - startPoint).y, (endPoint - startPoint).x)));
			if (isColliding) {
				go.GetComponent<SpriteRenderer> ().color = new Color (221.0f/255.0f, 68.0f/255.0f, 68.0f/255.0f, 111.0f/255.0f);
			}
			trailParticles.Add (go);
		}
    }

	/// <summary>
	/// Clears both presses and stops the ball, then aims ballangle at teleportPoint with the same
	/// Atan2 + 180 rule as followTheFinger. The exit coroutine later replaces that angle with
	/// originatingAngle.
	/// </summary>
	public void teleportToALocation(Vector3 targetLocation, Vector3 teleportPoint, float originatingAngle) {
		isTeleporting = true;
		touchedleft = false;
		touchedright = false;
		TeleportPoint = teleportPoint;
		originateAngle = originatingAngle;
		TeleportedPoint = targetLocation;
		myRb.velocity = Vector3.zero;
		ballangle =(int) (Mathf.Rad2Deg * Mathf.Atan2 (transform.position.y - teleportPoint.y, transform.position.x - teleportPoint.x)) ;
		ballangle = ballangle + 180;
		StartCoroutine (AnimateIntoBlackHole ());
		Instantiate (enteringParts, teleportPoint, Quaternion.identity);
	}

	/// <summary>
	/// Lerp clamps progress at 1, so the scale reaches exactly zero and the loop ends. The trail
	/// width and time captured here become the values that setDefaultVals restores.
	/// </summary>
	IEnumerator AnimateIntoBlackHole() {
		Vector3 transCurrPos = transform.position;
		trailSize = GetComponent<TrailRenderer>().startWidth;
		trailTime = GetComponent<TrailRenderer> ().time;
		progress = 0;
		while (transform.localScale.sqrMagnitude > 0) {
			progress += incrementVal;
			transform.localScale = Vector3.Lerp (Vector3.one, Vector3.zero, progress);
			transform.position = Vector3.Lerp (transCurrPos, TeleportPoint, progress);
			GetComponent<TrailRenderer>().startWidth = Mathf.Lerp (trailSize, 0, progress);
			GetComponent<TrailRenderer>().time = Mathf.Lerp (trailTime, 0, progress);
			yield return new WaitForFixedUpdate ();
		}
		GetComponent<TrailRenderer> ().enabled = false;
		GetComponent<TrailRenderer>().startWidth = 0;
		GetComponent<TrailRenderer>().time = 0;
		// Progress is reset before the exit coroutine starts, because both animations share the
		// same field.
		transform.position = TeleportedPoint;
		progress = 0;
		Camera.main.GetComponent<followtheplayer>().smoothTimex=0.3f;
		Camera.main.GetComponent<followtheplayer>().smoothTimey=0.3f;
		StartCoroutine (AnimateOutOfBlackHole());
	}

	IEnumerator AnimateOutOfBlackHole() {
		// The ball emerges 3 units from the target along originateAngle. For example, an angle of
		// 90 gives a point 3 units above TeleportedPoint.
		Vector3 originatingPlace = new Vector3 (Mathf.Cos (Mathf.Deg2Rad * originateAngle), Mathf.Sin (Mathf.Deg2Rad * originateAngle), 0) * 3;
		Vector3 transCurrPos = transform.position;
		originatingPlace = TeleportedPoint + originatingPlace;
		Instantiate (exitingParts, TeleportedPoint, Quaternion.identity);
			ballangle = (int) originateAngle;
		print ("ball angle is "+ballangle+"Originating angle is "+originateAngle);
		while (transform.localScale.x < 1) {
			progress += incrementVal;
			transform.localScale = Vector3.Lerp (Vector3.zero, Vector3.one, progress);
			transform.position = Vector3.Lerp (transCurrPos, originatingPlace, progress);
			GetComponent<TrailRenderer>().startWidth = Mathf.Lerp (0, trailSize, progress);
			GetComponent<TrailRenderer>().time = Mathf.Lerp (0, trailTime, progress);
			// The trail is re-enabled once the scale passes 0.3, about 8 steps in, so no streak is
			// drawn across the jump.
			if (transform.localScale.x > 0.3f) {
				if (GetComponent<TrailRenderer> ().enabled == false) {
					GetComponent<TrailRenderer> ().enabled = true;
				}
			}
			yield return new WaitForFixedUpdate ();
		}
		Vector2 ballvel= new Vector2 (initialvelocity *Mathf.Cos (Mathf.Deg2Rad * ballangle), initialvelocity *Mathf.Sin (Mathf.Deg2Rad * ballangle));
		myRb.velocity=new Vector3(ballvel.x,ballvel.y,0);
		// Clears isTeleporting last, after the exit velocity is set, so Update and FixedUpdate
		// resume only once the ball is fully grown.
		setDefaultVals ();
	}

	void setDefaultVals() {
		isTeleporting = false;
		transform.localScale = Vector3.one;
		GetComponent<TrailRenderer> ().startWidth = trailSize;
		GetComponent<TrailRenderer> ().time = trailTime;
	}

	private void updatetext() {
		pauseUI.text = "Droplets Remaining: "+(totalballs - ballscaught);
		remainingBallsGO.RemoveDrops();
	}


	void OnCollisionEnter(Collision collision) {
		// The death event, the black hole reset and the splash run on every contact. Damage only
		// happens when collisionwithwalldetected is false, and enabletraile clears it 0.1 seconds
		// later, so several contacts in quick succession cost one health.
		if (collision.gameObject.tag != "SimpleRubble") {
			if (onPlayerDead != null)
				onPlayerDead ();
			maingameobj.GetComponent<maingamescript> ().resetAllBlackHolesToInitialPoint ();
			Instantiate (deadSplash, transform.position, Quaternion.identity);
			if (collisionwithwalldetected == false) {
				collisionwithwalldetected = true;
				GetComponent<TrailRenderer> ().time = 0;
				ballangle = ballstartangle;
				// When the shared ad timer has gone negative, an ad is shown and the timer is set
				// back to 60.
				if (LifeObjects.timeToShowAd < 0) {
					SceneManager.instance.ShowAds ();
					LifeObjects.timeToShowAd = 60;
				}
				playerhealth--;
				if (playerhealth == 0) {
					LifeScript.PlayerDead = true;
					Camera.main.GetComponent<followtheplayer> ().setcam = false;
					Camera.main.GetComponent<followtheplayer> ().playerdead = true;
					Instantiate (deathpart, new Vector3 (transform.position.x, transform.position.y, -8), Quaternion.identity);
					// On the last life the ball is moved far out of play instead of respawning,
					// and the game-over panel is shown.
					transform.position = new Vector3 (-100, -100, -100);
					gameoverUI.gameObject.SetActive (true);
				} else {
					Instantiate (deathpart, new Vector3 (transform.position.x, transform.position.y, -8), Quaternion.identity);
					Camera.main.GetComponent<followtheplayer> ().setcam = false;
					// On a remaining life the ball respawns at its start position, and camera
					// following resumes after 2 seconds.
					Invoke ("enablecamerafollowagain", 2f);
					transform.position = startpos;
				}
				// The first AudioSource is the hit sound; OnTriggerEnter plays the second one on a
				// catch.
				GetComponents<AudioSource> () [0].Play ();
				touchedleft = false;
				lefttouchid = 9999;
				touchedright = false;
				righttouchid = 9999;
				myRb.velocity = new Vector3 (0f, 0f, 0f);
				updatehealth ();
				Invoke ("enabletraile", 0.1f);
			}
		}	
	}

	private void enablecamerafollowagain() {
		Camera.main.GetComponent<followtheplayer>().setcam = true;		
	}

	private void enabletraile() {
		this.collisionwithwalldetected = false;
		// Restores a fixed trail time of 0.5, not the value captured in Start.
		this.GetComponent<TrailRenderer> ().time = 0.5f;
	}

	void OnTriggerEnter(Collider other) {
		// Destroy is deferred to the end of the frame, so the droplet's parent can still be
		// reached on the next line to disable its collider.
		if (other.gameObject.name=="yellow") {
			Instantiate (splasher, other.gameObject.transform.position, Quaternion.identity);
			ballscaught++;
			Destroy(other.gameObject);
			other.transform.parent.gameObject.GetComponent<Collider>().enabled=false;
			updatetext ();
			GetComponents<AudioSource> () [1].Play ();
		}
		// Reaching the goal disables the ball's collider and stops finger following; Update then
		// holds the ball at zero velocity.
		if (other.gameObject.name=="gameender") {
			if (onGFMet != null)
				onGFMet ();
			levelcleared = true;
			levelClearUI.gameObject.SetActive (true);
			levelClearUI.GetComponent<EnableChildren> ().startAnimation ();
			GetComponent<SphereCollider> ().enabled = false;
			canFollowFinger = false;
			if (pausebutton != null)
				Destroy (pausebutton.gameObject);
		}
	}

	/// <summary>
	/// Each icon's removal animation is triggered once, guarded by its flag, when health drops to
	/// 2, 1 or 0 in turn.
	/// </summary>
	private void updatehealth() {
		if (ishealth1removed==false && playerhealth==2) {
			health1.GetComponent<Animator>().SetBool("removehealth", true);
			ishealth1removed=true;
		}
		if (ishealth2removed==false && playerhealth==1) {
			health2.GetComponent<Animator>().SetBool("removehealth", true);
			ishealth2removed=true;
		}
		if (ishealth3removed==false && playerhealth==0) {
			health3.GetComponent<Animator>().SetBool("removehealth", true);
			ishealth3removed=true;
		}
	}
}
