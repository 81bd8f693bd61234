using UnityEngine;
using System.Collections;
using System;

public class RandomJumperController : MonoBehaviour
{
	public enum positionofcube{top,bottom,right,left}                        // enum to represent position of cube in square...
	
	private Rigidbody _thisRigidbody;   // private reference of the rigidbody of this object...
	public Vector2 velocityofcube;		// velocity of cube...

	public enum typeofminion{random,distancebased}	// representing for if distance based then only start jumping at around 5 to 3 meters distance else keep jumping randomly... 

	public float movingvelocity;						// Velocity to move cube (towards a specific direction based on it's position in square)...
	private float distanceforjumping;				// distance for jumping if it is of type "distancebased"...
	public float gravityforce;                      // upward force gernerated by it towards it's parent(it's parent is a big square in this condition)...
	public float jumpingtime;						// time after the enemy will jump randomly..

	private bool changedtheplace;					// bool to check if cube has changed the place from a side to another side...
	private float scaleofparent;					// to store the scale of parent...

	public float jumpvelocity;						// force applied to cubes to make jump when the time is 0...
	private GameObject player;						// Game object for refernce to player...

	private bool jumped;							// bool to match if the enemy is already jumped or if it is in half time interval...

	private AudioSource source;						// Sound source...

	public positionofcube position;						// Position of cube in the square...
	public typeofminion miniontype;						// type of minion...

public bool isPause=false;                    //For Pausing Enemy
private Vector3 pauseVelocity;                  // Rigidbody velocity....
private float trailTime;

	void Start ()
	{
		jumped = false;
		source=GetComponent<AudioSource>();
		_thisRigidbody = GetComponent<Rigidbody> ();		// Getting the rigidbody...
		player = GameObject.FindGameObjectWithTag ("Player");	// Getting the reference of player...

		scaleofparent = transform.parent.GetComponent<RandomJumperSpawner> ().scaleofcube; // setting the parent scale...

		// if obtaining to rotations here it will be for settting the enum values...
		if (transform.eulerAngles.z > 340) {
				if (transform.eulerAngles.z < 30) {
						position = positionofcube.top;
				}
		}
		if (transform.eulerAngles.z > 70) {
				if (transform.eulerAngles.z < 110) {
						position = positionofcube.left;
				}
		}
		if (transform.eulerAngles.z > 160) {
				if (transform.eulerAngles.z < 200) {
						position = positionofcube.bottom;
				}
		}

		if (transform.eulerAngles.z > 250) {
				if (transform.eulerAngles.z < 290) {
						position = positionofcube.right;
				}
		}

		ApplyVelocity (); // setting initial velocity of enemy...

		// If miniontype is distance based then chceck distance, else simply wait...
		if (miniontype == typeofminion.distancebased) {
			StartCoroutine (detectDistance());
		} else {
				Invoke ("StartRoutine", 2);
		}
		
		trailTime = GetComponent<TrailRenderer>().time;
	}

	void StartRoutine () // start jump routine...
	{
		StartCoroutine (jump());
	}

	void FixedUpdate ()
	{
if (isPause) { return; }

		velocityofcube = _thisRigidbody.velocity;

		ApplyVelocity (); // Apply velocity to keep it moving along the side it is on...

		if (position == positionofcube.top) {     	
			_thisRigidbody.AddForce (0, -gravityforce, 0);    
		} else if (position == positionofcube.right) {
			_thisRigidbody.AddForce (-gravityforce, 0, 0);	
		} else if (position == positionofcube.left) {
			_thisRigidbody.AddForce (gravityforce, 0, 0);
		} else if (position == positionofcube.bottom) {
			_thisRigidbody.AddForce (0, gravityforce, 0);
		}

		detectBottom (); // Check whether it has reached the end of its side...
	}
	
	void ApplyVelocity()
	{
		if (position == positionofcube.top) {          //top square
			_thisRigidbody.velocity = new Vector3 (movingvelocity, _thisRigidbody.velocity.y, _thisRigidbody.velocity.z);	
		} else if (position == positionofcube.right) {	// right square
			_thisRigidbody.velocity = new Vector3 (_thisRigidbody.velocity.x, -movingvelocity, _thisRigidbody.velocity.z);
		} else if (position == positionofcube.left) { // left square
			_thisRigidbody.velocity = new Vector3 (_thisRigidbody.velocity.x, movingvelocity, _thisRigidbody.velocity.z);
		} else if (position == positionofcube.bottom) { // bottom square
			_thisRigidbody.velocity = new Vector3 (-movingvelocity, _thisRigidbody.velocity.y, _thisRigidbody.velocity.z);
		}
	}

	void detectBottom ()
	{
		if (changedtheplace == false) { // if position has not been chnaged...
		
			if (position == positionofcube.top) { // if position is top...
				if (transform.position.x > (scaleofparent / 2) + .5f + transform.parent.position.x) { // if object has reached down...
					rotateObject(); // change the position to the required side...
					changedtheplace=true;
				}
			} else if (position == positionofcube.right) {  // if is right...
				if (transform.position.y < -(scaleofparent / 2) - .5f + transform.parent.position.y) { // if object has reached down...
					rotateObject();	// change the position to the required side...
					changedtheplace=true;
				}
			} else if (position == positionofcube.left) { // if is left...
				if (transform.position.y > (scaleofparent / 2) + .5f + transform.parent.position.y) {  // if object has reached down...
					rotateObject();	// change the position to the required side...
					changedtheplace=true;
				}
			} else if (position == positionofcube.bottom) { // if is bottom...
				if (transform.position.x < -(scaleofparent / 2) - .5f + transform.parent.position.x) {  // if object has reached down...
					rotateObject();	// change the position to the required side...
					changedtheplace=true;
				}
			}
		}
	}

	void rotateObject () // changing the object to required position and changing rigidbody's velocity to zero...
	{
		transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z - 90);
		_thisRigidbody.velocity = new Vector3 (0, 0, 0);

		if (transform.eulerAngles.z > -30 && transform.eulerAngles.z < 30) {
				position = positionofcube.top;
		} else if (transform.eulerAngles.z > 70 && transform.eulerAngles.z < 110) {
				position = positionofcube.left;
		} else if (transform.eulerAngles.z > 160 && transform.eulerAngles.z < 200) {
				position = positionofcube.bottom;
		} else if (transform.eulerAngles.z > 250 && transform.eulerAngles.z < 290) {
				position = positionofcube.right;
		}
		if (_thisRigidbody) {
			Invoke("setchangedtheplace",.3f);
		}
	}

	void setchangedtheplace () // Sets whether changed the place or not... 
	{
		changedtheplace = false;
	}

	IEnumerator jump ()	// Jump routine 
	{
		while(isPause)
		{
			yield return new WaitForFixedUpdate();
		}
		if (changedtheplace == false) { // if not changed the place...
			bool hasJumped = false;
			if (position == positionofcube.top) 	{ // Then if is in this position...
				if (transform.position.x < (scaleofparent / 2) - 5 + transform.parent.position.x) {
					
					_thisRigidbody.velocity = new Vector3 (0, jumpvelocity, 0);
					if (Camera.main.orthographicSize > 11) {
						source.volume = 0.1f;
					} else {
						source.volume = 1f;
					}
					source.Play ();
					hasJumped = true;
				}
			} else if (position == positionofcube.right) { // if is at right...
				if (transform.position.y > -(scaleofparent / 2) + 5 + transform.parent.position.y) {	
					_thisRigidbody.velocity = new Vector3 (jumpvelocity, 0, 0);
					if (Camera.main.orthographicSize > 11) {
						source.volume = 0.1f;
					} else {
						source.volume = 1f;
					}
					source.Play ();
					hasJumped = true;
				}
			} else if (position == positionofcube.left) { // if is at left...
				if (transform.position.y < (scaleofparent / 2) - 5 + transform.parent.position.y) {					
					_thisRigidbody.velocity = new Vector3 (-jumpvelocity, 0, 0);
					if (Camera.main.orthographicSize > 11) {
						source.volume = 0.1f;
					} else {
						source.volume = 1f;
					}
					source.Play ();	
					hasJumped = true;
				}
			} else if (position == positionofcube.bottom) { // if is at bottom...
				if (transform.position.x > -(scaleofparent / 2) + 5 + transform.parent.position.x) {
					_thisRigidbody.velocity = new Vector3 (0, -jumpvelocity, 0);
					if (Camera.main.orthographicSize > 11) {
						source.volume = 0.1f;
					} else {
						source.volume = 1f;
					}
					source.Play ();	
					hasJumped = true;
				}
			}
			if (!hasJumped) {
				jumped = false; // enemy could not jump, so it may try again...
			}
		}
		if (miniontype == typeofminion.random) { // if minion type is random then...
				yield return new WaitForSeconds (UnityEngine.Random.Range (jumpingtime, jumpingtime + 3));
				StartCoroutine (jump ()); // start routine...
		} else {
				yield return new WaitForSeconds (2);
				jumped = false;
		}
	}

	IEnumerator detectDistance ()	// Function to detect the player's distance... And then work on it...
	{
		while(isPause)
		{
			yield return new WaitForFixedUpdate();
		}
		distanceforjumping = (player.transform.position - transform.position).magnitude; // Magnitude..
		if (distanceforjumping < 5 && jumped == false) { 		// if distance is less than 5... or enemy has not jumped yet then...						
			jumped = true;										// enemy has jumped...
			StartCoroutine (jump ()); 							// go jump...
		}

		yield return new WaitForSeconds (.01f); 				// wait a moment before checking again...

		StartCoroutine (detectDistance ()); 					// start routine step...
	}


void OnEnable()
{
    PlayerControllerM.OnPaused += PauseJumperEnemy;
    PlayerControllerM.OnUnPaused += UnPauseJumperEnemy;
}
void OnDisable()                        	    
{
    PlayerControllerM.OnPaused -= PauseJumperEnemy;
    PlayerControllerM.OnUnPaused -= UnPauseJumperEnemy;
}
public void PauseJumperEnemy()
{
    isPause = true;
    GetComponent<TrailRenderer>().time = Mathf.Infinity;
    pauseVelocity = GetComponent<Rigidbody>().velocity;
    GetComponent<Rigidbody>().velocity = Vector2.zero;
}
public void UnPauseJumperEnemy()
{ 
    isPause = false;
    GetComponent<TrailRenderer>().time = trailTime;
    GetComponent<Rigidbody>().velocity = pauseVelocity;
}
}
