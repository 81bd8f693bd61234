/*
 * Keeps an arrow sprite on the screen edge nearest an off-screen target and turns it to point from
 * the player toward that target. Start finds the player, the main camera's four edge markers and,
 * for an object tagged GFArrow, the "gameender" target and a child sprite. Each Update moves the
 * arrow onto the target, clamps it inside the rectangle the edge markers form, and sets its angle.
 * The distance from the arrow's clamped spot of the previous frame to the target sets the alpha
 * and decides when the FadeOut coroutine runs.
 */
using UnityEngine;
using System.Collections;
public class arrowscript : MonoBehaviour {
	private bool dropinScreen;
	public Transform droptofollow;
	public Transform player; 
	public Transform screenleft;
	public Transform screenright;
	public Transform screentop;
	public Transform screenbottom;
	public Transform GfChild;

	private PlayerControllerM instanceofplayer;
	private bool isinitialized;
	private bool fadeout;
	private float distancetodrop;
	private SpriteRenderer arrowSprite;
	private bool isGfArrow ;
	// Use this for initialization
	void Start () {
		isGfArrow = false;
		fadeout = false;
		dropinScreen = false;
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		instanceofplayer = player.GetComponent<PlayerControllerM> ();
		arrowSprite = GetComponent<SpriteRenderer> ();

		//assuming that camera has been tagged   as Main....

		screenleft = ((Camera.main.transform.findChildInHirarchyWithName ("Left")));
		screenright = ((Camera.main.transform.findChildInHirarchyWithName ("Right")));
		screentop = ((Camera.main.transform.findChildInHirarchyWithName ("Top")));
		screenbottom = ((Camera.main.transform.findChildInHirarchyWithName ("Down")));
		if (gameObject.tag == "GFArrow") {
			droptofollow = GameObject.FindGameObjectWithTag ("gameender").transform;
			// GfChild is the first child; its sprite fades with the arrow and Update keeps it
			// upright.
			GfChild = transform.GetChild (0);
			isGfArrow = true;
		}

		}
	// Update is called once per frame
	void Update () {
		// isinitialized is only set after a frame that had a target, so the arrow removes itself
		// once a target it has followed is destroyed.
		if (isinitialized && droptofollow == null) {
			Destroy (gameObject);
			return;
		}
		// This is measured before the arrow is moved, so it is roughly how far the target lies
		// beyond the screen edge.
		distancetodrop = Vector3.Distance (transform.position,droptofollow.transform.position);
		if(!dropinScreen && instanceofplayer.GameStarted){
			// Alpha is zero at 20 units and rises on either side: 10 or 30 units give 0.5, and 0
			// units gives 1.
			float alpha = Mathf.Abs((distancetodrop - 20))/20;
			GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,alpha);
			if(isGfArrow){
				GfChild.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,alpha);;
			}

		}
		if (!isinitialized && droptofollow != null) {
			isinitialized = true;
		}
		// Below 1 unit the target is on screen, and past 30 units after the game starts it is too
		// far away. On entering this range the fade coroutine starts once. Leaving the range
		// clears dropinScreen, which ends the coroutine loop and lets the distance-based alpha
		// take over again.
		if (distancetodrop < 1 || (distancetodrop > 30 && instanceofplayer.GameStarted)) {
				if(!fadeout){
				dropinScreen = true;
				StartCoroutine (FadeOut ());
				}
				fadeout = true;
			} else {

				if (fadeout) {
					dropinScreen = false;
				}
				fadeout = false;
					}
			if (droptofollow != null) {
				transform.position = droptofollow.transform.position;
			}
	
			// The arrow's y is clamped to the top or bottom marker here, and its x to the right or
			// left marker below. When both are out of range, this pins the arrow to a corner.
			if (transform.position.y > screentop.position.y) {
				transform.position = new Vector3 (transform.position.x, screentop.position.y, transform.position.z);

				if (transform.position.x > screenright.position.x) {
					transform.position = new Vector3 (screenright.position.x, screentop.position.y, 
				                                 transform.position.z);
				}
				else if (transform.position.x < screenleft.position.y) {

				}
		} else if (transform.position.y < screenbottom.position.y) {

			transform.position = new Vector3 (transform.position.x, screenbottom.position.y, transform.position.z);

			if (transform.position.x > screenright.position.x) {
				transform.position = new Vector3 (screenright.position.x, screenbottom.position.y, 
				                                 transform.position.z);
			}
			else if (transform.position.x < screenleft.position.y) {
				
			}
		}


		if (transform.position.x > screenright.position.x) {
						transform.position = new Vector3 (screenright.position.x, transform.position.y, transform.position.z);

			if (transform.position.y < screenbottom.position.y) {
				transform.position = new Vector3 (screenright.position.x, screenbottom.position.y, 
				                                 transform.position.z);
			}
			else if (transform.position.y > screentop.position.y) {
				transform.position = new Vector3 (screenright.position.x, screentop.position.y, 
				                                 transform.position.z);
			}
				}
		else if (transform.position.x < screenleft.position.x) {
			transform.position = new Vector3 (screenleft.position.x, transform.position.y, transform.position.z);
			
			if (transform.position.y < screenbottom.position.y) {
				transform.position = new Vector3 (screenleft.position.x, screenbottom.position.y, 
				                                 transform.position.z);
			}
			else if (transform.position.y > screentop.position.y) {
				transform.position = new Vector3 (screenleft.position.x, screentop.position.y, 
				                                 transform.position.z);
			}
		}
		// The angle from the player to the target has 90 subtracted, so the sprite's up axis
		// points at the target. A target straight to the right gives atan2 of 0 and a rotation of
		// -90.
		transform.rotation = Quaternion.Euler (0, 0, Mathf.Rad2Deg * Mathf.Atan2 (
				droptofollow.transform.position.y - player.transform.position.y,
				droptofollow.transform.position.x - player.transform.position.x) - 90);
		if (isGfArrow) {
			// A zero world rotation keeps the child upright however the arrow turns.
			GfChild.transform.rotation =  Quaternion.Euler(0, 0, 0);
		}
	}


	/// <summary>
	/// Lowers alpha by 0.2 every 0.1 seconds from its current value, so from 1 it is near zero
	/// after about half a second. The loop stops once alpha drops below zero or Update clears
	/// dropinScreen.
	/// </summary>
	IEnumerator FadeOut() {
		float fadealpha =  arrowSprite.color.a;
		while (dropinScreen == true) {

			if(fadealpha < 0){
				break;
			}
			fadealpha -= 0.2f;
			GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,fadealpha);

			if(isGfArrow){
				GfChild.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,fadealpha);;
			}
			yield return new WaitForSeconds(.1f);
		}
	}
}
