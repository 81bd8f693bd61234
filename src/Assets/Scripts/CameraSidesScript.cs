using UnityEngine;


/// <summary>
/// Snaps this object to an edge or corner of the main camera's orthographic view.
/// </summary>
public class CameraSidesScript : MonoBehaviour 
{
	int scenerymask;
	int camRayLength = 1000;

	public Transform[] alltheimages;

	public enum ScreenEdge
	{
		LEFT,
		RIGHT,
		TOP,
		BOTTOM,
		TOPLEFT,
		TOPRIGHT,
		BOTTOMRIGHT,
		BOTTOMLEFT
	}

	// This is to which edge this thing should allign itself.
	public ScreenEdge screenEdge;

	// These are offsets to keep this thing on screen. In few cases the position is slightly off screen so we need slight offsets
	public float yOffset = 0.0f;

	/// <summary>
	/// The offsets are added after the edge is computed. Positive values move right or up.
	/// </summary>
	public float xOffset = 0.0f;



	// Use this for initialization
	void Start () 
	{
		scenerymask = LayerMask.GetMask ("backscenery");
	//create a new vector3, the position being used to set the button in the right location
		Vector3 position = Vector3.zero;
		//finding refrence of camera 
		Camera cam = Camera.main;
		//creating a new switch case for each sides where each side is a case(TOP,BOTTOM,LEFT, RIGHT etc)
		
		switch(screenEdge)
		{
			case ScreenEdge.RIGHT:
			{
				// Half the view width is aspect × orthographicSize. At size 5 and aspect 16/9, the
				// right edge is about 8.89 units right of the camera.
				position.x = (cam.aspect * cam.orthographicSize) +  xOffset + cam.transform.position.x;
				position.y = transform.position.y;
				break;
			}
			
			case ScreenEdge.TOP:
			{
				// orthographicSize is half the view height, so the top edge is that far above the
				// camera centre.
				position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
				// Here the object's own x is treated as an offset from the camera x.
				position.x = transform.position.x + cam.transform.position.x;
				position.z = cam.transform.position.z;
				break;
			}
			
			case ScreenEdge.LEFT:
			{
				position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
				position.y = transform.position.y;
				break;
			}
			
			case ScreenEdge.BOTTOM:
			{
				position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
				position.x = transform.position.x + cam.transform.position.x;
				break;
			}
			
			case ScreenEdge.TOPLEFT:
			{
				position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
				position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
				break;
			}
			
			case ScreenEdge.TOPRIGHT:
			{
				position.x = cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
				position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
				break;
			}
			
			case ScreenEdge.BOTTOMRIGHT:
			{
				position.x = cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
				position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
				break;
			}
			
			case ScreenEdge.BOTTOMLEFT:
			{
				position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
				position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
				break;
			}
		}

		// Only TOP copies the camera z here; every other case leaves z at 0.
		transform.position = position;
	}

	/// <summary>
	/// Unlike Start, this sets the free axis to the camera centre instead of keeping the object's
	/// own value, and z always follows the camera. Call it after the camera moves or resizes to
	/// snap back to the new view.
	/// </summary>
	public void rearrangesides ()
	{
		//create a new vector3, the position being used to set the button in the right location
		Vector3 position = Vector3.zero;
		//finding refrence of camera 
		Camera cam = Camera.main;
		//creating a new switch case for each sides where each side is a case(TOP,BOTTOM,LEFT, RIGHT etc)
		
		switch(screenEdge)
		{
		case ScreenEdge.RIGHT:
		{
			position.x = (cam.aspect * cam.orthographicSize) +  xOffset + cam.transform.position.x;
			position.y = cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.TOP:
		{
			position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
			position.x = cam.transform.position.x;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.LEFT:
		{
			position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
			position.y = cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.BOTTOM:
		{
			position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
			position.x = cam.transform.position.x;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.TOPLEFT:
		{
			position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
			position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.TOPRIGHT:
		{
			position.x = cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
			position.y = cam.orthographicSize + yOffset + cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.BOTTOMRIGHT:
		{
			position.x =  cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
			position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
			
		case ScreenEdge.BOTTOMLEFT:
		{
			position.x = -cam.aspect * cam.orthographicSize +  xOffset + cam.transform.position.x;
			position.y = -cam.orthographicSize + yOffset + cam.transform.position.y;
			position.z = cam.transform.position.z;
			break;
		}
		}
		
		transform.position = position;
	}

	// Update is called once per frame
	void Update () 
	{
	}



}
