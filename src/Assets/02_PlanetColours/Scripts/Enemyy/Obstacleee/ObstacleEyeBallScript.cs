/*
 * Places an eyeball on a circle of radius 0.5 around its parent so that it follows the player's
 * position. It does this only while the KeepTrackOfPlayer script, three levels up the hierarchy,
 * reports IsNearPlayer. That script also supplies the player transform and EyeyBallAngle.
 */
using UnityEngine;

public class ObstacleEyeBallScript : MonoBehaviour
{
	Transform player;
	private float eyeBallradius = 0.5f;
	KeepTrackOfPlayer parentScript;
	float constAngleVal = 90;
	
	// Use this for initialization
	void Start ()
	{
		player = transform.parent.parent.parent.GetComponent<KeepTrackOfPlayer> ().player;
		parentScript = transform.parent.parent.parent.GetComponent<KeepTrackOfPlayer> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (parentScript.IsNearPlayer) {
			// Angle of the vector from the player to the eyeball; a player directly to the left
			// gives 0 degrees.
			float direction = Mathf.Atan2 ((transform.position - player.position).y,
				                  (transform.position - player.position).x);
			direction = Mathf.Rad2Deg * direction;

			// Each EyeyBallAngle value gets its own offset: 270 subtracts 90 degrees, 180 adds
			// nothing, 90 adds 90 and 0 adds 180. Any other value leaves the position where it
			// was.
			if (parentScript.EyeyBallAngle == 270) {
				transform.localPosition = new Vector3 (eyeBallradius * Mathf.Cos (Mathf.Deg2Rad * (direction - constAngleVal)),
													   eyeBallradius * Mathf.Sin (Mathf.Deg2Rad * (direction - constAngleVal)));
			}
			if (parentScript.EyeyBallAngle == 180) {
				transform.localPosition = new Vector3 (eyeBallradius * Mathf.Cos (Mathf.Deg2Rad * (direction)),
					eyeBallradius * Mathf.Sin (Mathf.Deg2Rad * (direction)));
			}
			if (parentScript.EyeyBallAngle == 90) {
				transform.localPosition = new Vector3 (eyeBallradius * Mathf.Cos (Mathf.Deg2Rad * (direction + constAngleVal)),
					eyeBallradius * Mathf.Sin (Mathf.Deg2Rad * (direction + constAngleVal)));
			}
			if (parentScript.EyeyBallAngle == 0) {
				transform.localPosition = new Vector3 (eyeBallradius * Mathf.Cos (Mathf.Deg2Rad * (direction + constAngleVal + constAngleVal)),
					eyeBallradius * Mathf.Sin (Mathf.Deg2Rad * (direction + constAngleVal + constAngleVal)));
			}
		}
	}

}
