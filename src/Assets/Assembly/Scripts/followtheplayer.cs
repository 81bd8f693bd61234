/*
 * Moves the orthographic main camera after the object tagged Player. Update works out target
 * coordinates into xpos and ypos, and LateUpdate writes them to the transform, keeping z. Until
 * the player reports gameAboutToStart, only the camera size is set. After that, while paused,
 * holding the mouse button drags the view toward the pointer within four limit transforms. While
 * not paused, the camera zooms in to size 10 and then follows the player unless playerdead is set.
 */
using UnityEngine;

public class followtheplayer : MonoBehaviour {
	private Transform target;
	private Transform target2;
	public bool setcam = true;

	public GameObject	pauseButton;
	bool ispause,tapped;
	
	public bool playerdead;

	bool gameStarted;
	PlayerControllerM playerControls;

	public bool pausegame{
		get{ return ispause; }

		set
		{
	
			if(value){
				ispause = value;
				// Needs Start to have run first, since target is found there.
				target.GetComponent<PlayerControllerM>().pausegame();

			}else{
				ispause = value;
				target.GetComponent<PlayerControllerM>().unpausegame();
				pauseButton.gameObject.SetActive(true);
			}
		}
	}

	public Transform leftLimit,rightLimit,topLimit,bottomLimit;

	public float smoothTimex = 0.3F;
	public float smoothTimey = 0.3F;
	private float subtractionVal = 0.2f;
	bool camerashrinked;
	GameObject[] borders;

	public bool isLargerLevel;

	void Start(){
		borders = GameObject.FindGameObjectsWithTag ("borders");
		camerashrinked = false;
		thistransform = transform;
		playerControls = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControllerM>();
		target   = GameObject.FindGameObjectWithTag("Player").transform;
		smoothTimex = 0.5f;
		smoothTimey = 0.5f;
	}

	Vector2 pretouchpos;
	Vector2 nexttouchpos;

	float xpos,ypos;
	Vector2 velocity;
	Transform thistransform;

	 void Update() {
		if(playerControls.gameAboutToStart){
		if(!gameStarted){
			gameStarted = true;
		}

		
		if(ispause){
			smoothTimex = 0.8f;
			smoothTimey = 0.8f;
			if(Input.GetMouseButtonDown(0)){
				tapped = true;
			}
			if(Input.GetMouseButtonUp(0)){
				tapped = false;
			}
			if(tapped){
				Vector2 taptoLocal = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
				xpos = Mathf.SmoothDamp( thistransform.position.x, taptoLocal.x, ref velocity.x, smoothTimex);
				ypos = Mathf.SmoothDamp( thistransform.position.y, taptoLocal.y, ref velocity.y, smoothTimey);
				xpos = Mathf.Clamp(xpos,leftLimit.position.x,rightLimit.position.x);
				ypos = Mathf.Clamp(ypos,bottomLimit.position.y,topLimit.position.y);
			}

		}else{
			// The step grows by 0.025 each frame. From size 25 it takes 28 frames (0.2 + 0.225 +
			// ... sums to 15.05) to end near 9.95. After that, each borders object is told once to
			// rearrange its sides.
			if(Camera.main.orthographicSize > 10.0f){
				Camera.main.orthographicSize -= subtractionVal;
				subtractionVal += 0.025f;
			}else{
				if(!camerashrinked){
					camerashrinked = true;
					for(int i =0 ; i < borders.Length ; i++){
						borders[i].GetComponent<CameraSidesScript>().rearrangesides();
					}
				}

			}
			if(!playerdead){
				if(setcam){
					// With setcam, the smoothing time drops by 0.01 per frame from 0.5, so the
					// follow gets tighter until the time reaches about zero.
					if(smoothTimex > 0.0f){
						smoothTimex -= 0.01f;
						smoothTimey -= 0.01f;
					}
					xpos = Mathf.SmoothDamp( thistransform.position.x, target.position.x, ref velocity.x, smoothTimex);
					ypos = Mathf.SmoothDamp( thistransform.position.y, target.position.y, ref velocity.y, smoothTimey);

				}else{
						smoothTimex = 0.5f;
						smoothTimey = 0.5f;
					xpos = Mathf.SmoothDamp( thistransform.position.x, target.position.x, ref velocity.x, smoothTimex);
					ypos = Mathf.SmoothDamp( thistransform.position.y, target.position.y, ref velocity.y, smoothTimey);

				}
			}

		}
		}else{
			// Before the game starts, the size is held at 50 for larger levels or 25 otherwise,
			// and the zoom-in starts from there.
			if(isLargerLevel){
				Camera.main.orthographicSize = 50f;
			}else{
				Camera.main.orthographicSize = 25f;
			}
		}
	}

	/// <summary>
	/// When Update leaves xpos and ypos unchanged, for example paused with no tap or with the
	/// player dead, the camera stays where it was.
	/// </summary>
	void LateUpdate() {
		if(playerControls.gameAboutToStart){
			transform.position = new Vector3(xpos,ypos,transform.position.z);
		}
	}

}
