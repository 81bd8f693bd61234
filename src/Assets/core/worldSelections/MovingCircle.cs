/*
 * Once moveToPosition supplies a target, eases this object along x toward that target every frame
 * and leaves y and z unchanged.
 */
using UnityEngine;

public class MovingCircle : MonoBehaviour {

    [HideInInspector]
    public Transform placeToMove;
    bool isMoving = false;
    public float journeyLength;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (isMoving)
        {
            // journeyLength is the Lerp fraction applied each frame, not a distance, and Lerp
            // clamps it to 0..1. With 0.1, each frame covers a tenth of the remaining gap, so the
            // motion slows as it nears the target.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x , placeToMove.position.x ,
                journeyLength),transform.position.y,transform.position.z);
        }
	
	}

    public void moveToPosition(Transform posToMove)
    {
        placeToMove = posToMove;
        isMoving = true;
    }
}
