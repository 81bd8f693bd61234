/*
 * Turns this object about z to face a player within trackingDistance, and otherwise turns it along
 * its parent Rigidbody's velocity. Each frame Update measures the direction from the player and
 * either applies it directly or snaps it to one of four 90° headings and eases toward that
 * heading. myAngle holds the eased target and trackingComplete the progress of the turn between
 * frames. Start must run first to find the player and cache the Rigidbody. With isDifficultyLevel
 * set, no player is looked up and only velocity facing runs.
 */
using UnityEngine;

public class KeepTrackOfPlayer : MonoBehaviour {

	public Transform player;
	public float EyeyBallAngle;
	public float myAngle;
	public float trackingDistance = 15f;
	public bool isNearPlayer;
	/// <summary>
	/// Starts false, so the object first eases toward the initial myAngle, and a new heading is
	/// adopted only after the current turn is done.
	/// </summary>
	public bool trackingComplete;
	public bool isTrackingContinous;
	public bool IsNearPlayer
	{
		get
		{
			return isNearPlayer;
		}

	}
	private bool isEnemyMoving;
	private Rigidbody myRb;
	public bool isDifficultyLevel;

	// Use this for initialization
	void Start () 
	{
	
		if(player == null &&  isDifficultyLevel == false)
		{

			player = GameObject.FindWithTag("Player").transform;
		}
		// A parent transform is required; only a parent with a Rigidbody turns on velocity facing.
		if(gameObject.transform.parent.GetComponent<Rigidbody>() != null)
		{
			isEnemyMoving = true;
			myRb = gameObject.transform.parent.GetComponent<Rigidbody>();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isDifficultyLevel == false)
		{
		//get the distance between player and enemy

		if ((player.position - transform.position).magnitude < trackingDistance) 
		{
			isNearPlayer = true;
			// Gives the player-to-object direction in degrees plus 270: a player below gives
			// 90+270 = 360, right gives 450, above 180 and left 270, so after % 360 a heading of 0
			// means the player is straight below.
			float angle = Mathf.Atan2((gameObject.transform.position - player.position).y , 
			                          (gameObject.transform.position - player.position).x);
			angle = Mathf.Rad2Deg * angle;
			angle = angle + 270f;

			if(isTrackingContinous == false)
			{
				// Snaps to 90° sectors centred on 0, 90, 180 and 270; for example 450 % 360 = 90
				// lies in [45, 135) and becomes 90.
				if(Mathf.Abs(angle%(360)) < 45f && Mathf.Abs(angle % (360)) >= 0f || Mathf.Abs(angle%(360)) >= (360-45) && Mathf.Abs(angle % (360)) <= 360f)
				{
					angle = 0;
				}
				else if(Mathf.Abs(angle%(360)) >= 45f && Mathf.Abs(angle % (360)) < 45f + 90f)
				{
					angle = 90;
				}
				else if(Mathf.Abs(angle%(360)) >= (180-45) && Mathf.Abs(angle % (360)) < 45f + 180f)
				{
					angle = 180;
				}
				else if(Mathf.Abs(angle%(360)) >= (270-45) && Mathf.Abs(angle % (360)) < 45f + 270f)
				{
					angle = 270;
				}

				EyeyBallAngle = angle;
				if(angle != transform.rotation.eulerAngles.z%360 && trackingComplete == true)
					if(Mathf.Abs(angle - myAngle) > 0.1f)
					{
						// A gap over 180° crosses 0/360. Going from 270 toward 0, the target
						// becomes 359.99 so z keeps rising; going from 0 toward 270, z jumps to
						// 359.99 so it descends directly.
						if(Mathf.Abs(angle - transform.rotation.eulerAngles.z%360) > 180f)
						{
							myAngle = angle;
						
							if(transform.rotation.eulerAngles.z == 270)
							{
								myAngle = 359.99f;
							}
							else if(transform.rotation.eulerAngles.z == 0)
							{
								transform.rotation = Quaternion.Euler(new Vector3(0f,0f,359.99f));
							}
						}
						else
						{
							myAngle = angle;
						}
					}
				if(myAngle == 359.99f)
				{


					if(Mathf.Abs(transform.rotation.eulerAngles.z - myAngle) > 0.1f)
					{
						// t = deltaTime*10 closes a fixed share of the gap each frame, about a
						// sixth at 60 fps; once within 0.1, the target returns to the real heading
						// and z snaps onto it.
						transform.rotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.Lerp(transform.rotation.eulerAngles.z,myAngle,Time.deltaTime*10f)));
					}
					else
					{
						myAngle = angle;
						transform.rotation = Quaternion.Euler(new Vector3(0f,0f,myAngle));
					}
					if(Mathf.Abs(transform.rotation.eulerAngles.z - angle) < 0.1f)
					{
						trackingComplete = true;
					}
					else
					{
						trackingComplete = false;
					}
				}
				else 
				{
					if(Mathf.Abs(transform.rotation.eulerAngles.z - angle) > 0.1f)
					{
						transform.rotation = Quaternion.Euler(new Vector3(0f,0f,Mathf.Lerp(transform.rotation.eulerAngles.z,myAngle,Time.deltaTime*10f)));
					}
					else
					{
						myAngle = angle;
						transform.rotation = Quaternion.Euler(new Vector3(0f,0f,myAngle));
					}
					if(Mathf.Abs(transform.rotation.eulerAngles.z - myAngle) < 0.1f)
					{
						trackingComplete = true;
					}
					else
					{
						trackingComplete = false;
					}
				}
			}
			else
			{
				transform.rotation = Quaternion.Euler(new Vector3(0f,0f,angle));
			}
		}
		else
		{
			if(isEnemyMoving)
			{
				// Uses the same +90 convention as tracking: velocity (0, -1) gives 0 and (1, 0)
				// gives 90.
				transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2(myRb.velocity.y,myRb.velocity.x) + 90f);
			}
			isNearPlayer = false;
		}


		}
		else
		{
			if(isEnemyMoving)
			{
				transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Rad2Deg * Mathf.Atan2(myRb.velocity.y,myRb.velocity.x) + 90f);
			}
		}
	}
}
