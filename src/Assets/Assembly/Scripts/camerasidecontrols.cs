/*
 * Places this object on an edge or corner of an orthographic camera's view when it starts, and
 * freezes and restores its Animator when the player's pause events fire. Half the view height is
 * orthographicSize and half the width is aspect times that, measured from the world origin rather
 * than from the camera's position, and then the offsets are added. Subscriptions are made in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class camerasidecontrols : MonoBehaviour {

	public enum ScreenEdge {
		LEFT,
		RIGHT,
		TOP,
		BOTTOM,
		TOPLEFT,
		TOPRIGHT,
		BOTTOMLEFT,
		BOTTOMRIGHT
	}

	public ScreenEdge screenEdge;
	public float yOffset;
	public float xOffset;
	public Camera mycam;
	private float pauseSpeed;
	private Animator animator;
	
	void Start() {
		Vector3 temppos = transform.position;

		if (mycam == null) { mycam = Camera.main; }
		switch (screenEdge) {
		case ScreenEdge.RIGHT:
			// For orthographicSize 5 and aspect 1.6, the right edge is at x = 8, plus xOffset. The
			// edge-only cases keep the other coordinate unchanged.
			temppos.x = mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = transform.position.y;
			break;
			
		case ScreenEdge.TOP:
			temppos.y = mycam.orthographicSize + yOffset;
			temppos.x = transform.position.x;
			break;
			
		case ScreenEdge.LEFT:
			temppos.x = -mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = transform.position.y;
			break;
			
		case ScreenEdge.BOTTOM:
			temppos.y = -mycam.orthographicSize + yOffset;
			temppos.x = transform.position.x;
			break;

		case ScreenEdge.TOPLEFT:
			temppos.x = -mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = mycam.orthographicSize + yOffset;
			break;

		case ScreenEdge.TOPRIGHT:
			temppos.x = mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = mycam.orthographicSize + yOffset;
			break;

		case ScreenEdge.BOTTOMLEFT:
			temppos.x = -mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = -mycam.orthographicSize + yOffset;
			break;

		case ScreenEdge.BOTTOMRIGHT:
			temppos.x = mycam.aspect * mycam.orthographicSize + xOffset;
			temppos.y = -mycam.orthographicSize + yOffset;
			break;
	
		}
		transform.position = temppos;
	}

	void Awake()
	{
		animator = gameObject.GetComponent<Animator>();
	}

	// This function is called when the object becomes enabled and active.
	public void OnEnable()
	{
		PlayerControllerM.OnPaused += PauseAnimator;
		PlayerControllerM.OnUnPaused += UnPauseAnimator;
	}
	
	// This function is called when the behaviour becomes disabled or inactive.
	public void OnDisable()
	{
		PlayerControllerM.OnPaused -= PauseAnimator;
		PlayerControllerM.OnUnPaused -= UnPauseAnimator;
	}
	
	private void PauseAnimator()
	{
		if(animator){
			// Saves the current speed for UnPauseAnimator to restore, then stops playback by
			// setting the speed to zero.
			pauseSpeed = gameObject.GetComponent<Animator>().speed;
			gameObject.GetComponent<Animator>().speed = 0.0f;
		}
	}
	
	private void UnPauseAnimator()
	{
		if(animator){
			gameObject.GetComponent<Animator>().speed = pauseSpeed;
		}
	}
}
