/*
 * Steers a ball by turning its velocity while the player holds left or right, using touches, mouse
 * clicks or arrow keys. Update only turns input into the touchedleft and touchedright flags, and
 * FixedUpdate turns the velocity by 3 degrees per step while exactly one flag is set. Wall hits
 * cost health and either respawn the ball or end the game. Triggers count caught yellow pickups
 * and show the level-clear screen.
 */
using UnityEngine;

public class controltheball : MonoBehaviour {
	public Transform ballsremainingtext ;
	public int ballangle = 0;
	public int ballstartangle = 0;
	int initialvelocity = 10;
	int playerhealth = 3;
	public int totalballs  = 3;
	public Transform splasher;
	public Transform maingameobj;
	bool touchedleft ;
	bool touchedright;
	public Transform playerhealthlefttext;
	public Transform deathpart;
	public Transform health1,health2,health3;
	private bool ishealth1removed,ishealth2removed,ishealth3removed;

	/// <summary>
	/// 9999 marks that no finger currently owns this side.
	/// </summary>
	int lefttouchid = 9999;
	int righttouchid = 9999;

	Vector3 startpos;

	 int ballscaught = 0;
	bool gameover;
	bool gameended;

	public Transform pausebutton,levelclearscreen,gameoverscreen;
	Vector2 pausespeed;
	bool ispaused,levelcleared;

	bool gamestarted,velocityset;
	public Camera secondaryuicam;

	bool collisionwithwalldetected;

	void Start(){
		Application.targetFrameRate = 60;
		startpos = transform.position;
		ballsremainingtext.GetComponent<TextMesh>().text = "Balls Remaining: " + totalballs;
	}

	public void pausegame(){
		ispaused = true;
		pausespeed = this.GetComponent<Rigidbody>().velocity;
		GetComponent<Rigidbody>().velocity = new Vector2(0,0);
	}

	public void unpausegame(){
		ispaused = false;
		GetComponent<Rigidbody>().velocity = pausespeed;
	}

	void Update(){

		// The velocity is zeroed again every frame, so no steering can move the ball while paused
		// or after the level is cleared.
		if(ispaused || levelcleared){
			GetComponent<Rigidbody>().velocity = new Vector2(0,0);
		}

		// The push of (10,0,0) happens once, on the frame after the first click or arrow key.
		if(gamestarted &&! velocityset){
			velocityset = true;
			GetComponent<Rigidbody>().velocity = new Vector3(initialvelocity,0,0);
		}

		// gameended makes the gate open only once, even though the counts stay equal on later
		// frames.
		if(ballscaught == totalballs && !gameended){
			gameended = true;
			maingameobj.GetComponent<maingamescript>().opengate();
		}

		if(Input.GetMouseButtonDown(0) ||Input.GetKeyDown(KeyCode.RightArrow)|| Input.GetKeyDown(KeyCode.LeftArrow)){
			gamestarted = true;
		}

		foreach(Touch thetouch in Input.touches){
			if (thetouch.phase == TouchPhase.Began) {
				Ray ray = secondaryuicam.ScreenPointToRay(thetouch.position);
				RaycastHit	hit = new RaycastHit();
				// Taps on the object named paused, hit through the UI camera, are ignored for
				// steering.
				if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject.name == "paused")  
				{
					print ("touched on paused ");
				}else{
					// The tap's world x is compared with the camera's x to pick a side, and a side
					// is only set while setcam is true and the game is not paused or cleared.
					if(Camera.main.ScreenToWorldPoint(thetouch.position).x < Camera.main.transform.position.x ){
						if(Camera.main.GetComponent<followtheplayer>().setcam && !ispaused && !levelcleared && !gameover ){
							touchedleft = true;
							lefttouchid = thetouch.fingerId;
						}
					}else if(Camera.main.ScreenToWorldPoint(thetouch.position).x > Camera.main.transform.position.x ){
						if(Camera.main.GetComponent<followtheplayer>().setcam && !ispaused&& !levelcleared&& !gameover ){
							touchedright = true;
							righttouchid = thetouch.fingerId;
						}
					}
				}

			}
		}
		foreach(Touch thetouch in Input.touches){
			if (thetouch.phase == TouchPhase.Ended) {
				// A lifted finger clears only the side it claimed, so a hold on the other side
				// survives.
				if(thetouch.fingerId == lefttouchid){
					touchedleft = false;
					lefttouchid = 9999;
				}else if(thetouch.fingerId == righttouchid){
					touchedright = false;
					righttouchid = 9999;
				}
			}
		}

		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.BlackBerryPlayer){
			
			//touch inputs
			if(Input.GetMouseButtonDown(0) ||Input.GetKeyDown(KeyCode.RightArrow)|| Input.GetKeyDown(KeyCode.LeftArrow)){
				
				if(gamestarted && !levelcleared){
					Ray ray = secondaryuicam.ScreenPointToRay(Input.mousePosition);
					RaycastHit	hit = new RaycastHit();
					if( Physics.Raycast( ray, out hit, Mathf.Infinity ) && hit.collider.gameObject.name == "paused")  
					{
						print ("touched on paused ");
					}else{
						// The left arrow wins; otherwise a click counts as left when its world x
						// is left of the camera, unless the right arrow was also pressed.
						if(Input.GetKeyDown(KeyCode.LeftArrow) || (!Input.GetKeyDown(KeyCode.RightArrow) && Camera.main.ScreenToWorldPoint(Input.mousePosition).x < Camera.main.transform.position.x)){
							if(Camera.main.GetComponent<followtheplayer>().setcam && !ispaused ){
								touchedleft = true;
							}
							
						}else if(Camera.main.ScreenToWorldPoint(Input.mousePosition).x > Camera.main.transform.position.x || Input.GetKeyDown(KeyCode.RightArrow)){
							
							if(Camera.main.GetComponent<followtheplayer>().setcam  && !ispaused){
								touchedright = true;
							}
							
						}
					}
				}
			}
			
			// Releasing the mouse clears both sides, since a click does not record which side it
			// set.
			if(Input.GetMouseButtonUp(0)){
				touchedleft = false;
				touchedright = false;
			}

			if(Input.GetKeyUp(KeyCode.LeftArrow)){
				touchedleft = false;

			}

			if(Input.GetKeyUp(KeyCode.RightArrow)){
				touchedright = false;
				
			}
			
		}
		//end of touch inputs

	}
	

	void FixedUpdate()
	{
	
		// Holding both sides cancels out and keeps the current velocity.
		if(touchedleft && ! touchedright  ){
			changevelocitycounter();
		}
		if(touchedright && !touchedleft ){
			changevelocityclock();
		}
	
	}

	void changevelocityclock(){
		if(playerhealth > 0 ){
			
			// The velocity uses the angle from before this step's change. For example, at 0 the
			// ball moves at (10,0), and the angle becomes -3, which wraps to 360.
			Vector2 newvelocity = new Vector2(initialvelocity * Mathf.Cos(Mathf.Deg2Rad * ballangle), initialvelocity * Mathf.Sin(Mathf.Deg2Rad * ballangle));
			
			ballangle = ballangle -3 ;
			if(ballangle <0 ){
				ballangle = 360;
			}
			GetComponent<Rigidbody>().velocity = newvelocity;
		}

	}

		void changevelocitycounter(){

		 if(playerhealth > 0 ){
			Vector2 newvelocity = new Vector2(initialvelocity * Mathf.Cos(Mathf.Deg2Rad * ballangle), initialvelocity * Mathf.Sin(Mathf.Deg2Rad * ballangle));
			ballangle = ballangle + 3 ;
			// The angle wraps only past 360: from 357 it reaches 360, then 363 resets it to 0.
			if(ballangle > 360){
				ballangle = 0;
			}

			GetComponent<Rigidbody>().velocity = newvelocity;
		 }
	}


	void updatetext(){
		string pillars = "Balls Remaining: " + (totalballs - ballscaught);
		ballsremainingtext.GetComponent<TextMesh>().text = pillars;
	}

	void OnCollisionEnter(Collision collision)
	{
		// Blocks repeated hits until enabletraile clears the flag 0.1 s later.
		if(!collisionwithwalldetected){
			collisionwithwalldetected = true;
			print ("collision with wall");
			 	GetComponent<TrailRenderer>().time = 0;
				ballangle = ballstartangle;
				playerhealth--;
			
			if(playerhealth == 0){
				Camera.main.GetComponent<followtheplayer>().setcam = false;
				Camera.main.GetComponent<followtheplayer>().playerdead = true;
				Instantiate(deathpart,new Vector3(transform.position.x,transform.position.y,-8.0f),Quaternion.identity);
				// Moves the dead ball far off the level; the game over screen is parented to the
				// main camera so it stays in view.
				transform.position = new Vector3(-100,-100,-100);
				Transform temp = Instantiate(gameoverscreen,new Vector3(0,0,2),Quaternion.identity) as Transform;
				temp.parent = Camera.main.transform;
				temp.localPosition = new Vector3(0,0,2);
				
				

			}else{
					Instantiate(deathpart,new Vector3(transform.position.x,transform.position.y,-8.0f),Quaternion.identity);
				Camera.main.GetComponent<followtheplayer>().setcam = false;
				Invoke("enablecamerafollowagain",2);
				transform.position = startpos;
			}

			// The fourth AudioSource plays on every counted hit, so the object needs at least
			// four.
			GetComponents<AudioSource>()[3].Play ();

			
				// Clears steering so a held side does not carry over. Velocityset is already true,
				// so once the velocity is zeroed the ball rests until a held turn sets a new
				// velocity.
				touchedleft = false;
				lefttouchid = 9999;
				touchedright = false;
				righttouchid = 9999;
			GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
			updatehealth();
			
			Invoke("enabletraile",0.1f);
		}
	}

	void enablecamerafollowagain(){
		Camera.main.GetComponent<followtheplayer>().setcam = true;
	}

	void enabletraile(){
		collisionwithwalldetected = false;
		GetComponent<TrailRenderer>().time = 0.5f;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "yellow")
		{
			
			Instantiate(splasher,other.gameObject.transform.position,Quaternion.identity);
			// Each yellow trigger is destroyed on contact, so it is counted only once.
			ballscaught ++;
			Destroy(other.gameObject);
			updatetext();
			GetComponents<AudioSource>()[0].Play();

		}
		if (other.gameObject.name == "gameender")
		{

			levelcleared  = true;
			Transform temp = Instantiate(levelclearscreen,new Vector3(0,0,2),Quaternion.identity) as Transform;
			temp.parent = secondaryuicam.gameObject.transform;
			temp.localPosition = new Vector3(0,0,2);
			if(pausebutton != null){
				Destroy(pausebutton.gameObject);
			}
		}
	}


	void updatehealth(){
		playerhealthlefttext.GetComponent<TextMesh>().text = "Player Health: " + playerhealth;
		// Each icon animates once, when health reaches 2, 1 or 0; the flags stop the Animator bool
		// from being set again on later calls.
		if(!ishealth1removed){
			if(playerhealth == 2){
				health1.GetComponent<Animator>().SetBool("removehealth",true);
				ishealth1removed = true;
			}
		}
		if(!ishealth2removed){
			if(playerhealth == 1){
				health2.GetComponent<Animator>().SetBool("removehealth",true);
				ishealth2removed = true;
			}
		}
		if(!ishealth3removed){
			if(playerhealth == 0){
				health3.GetComponent<Animator>().SetBool("removehealth",true);
				ishealth3removed = true;
			}
		}
	}
}
