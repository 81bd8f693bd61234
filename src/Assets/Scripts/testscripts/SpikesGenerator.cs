using UnityEngine;
using System;
public class SpikesGenerator : MonoBehaviour
{

	public   GameObject spike;				// The spike object we would like to generate...
	private float scaleofparent;			// Scale of it's parent...
	private Vector3 parentpositon;			// position of it's parent...
	private float looplimit;				// loop limit...

	private Quaternion oldrotation;			// old rotation of this object...
	private Vector3 oldposition;			// old position of this object...

	private float slope;
	private float c;
	private float distance;
	private float leftcorner;
	private float b;
	private float y;

    public enum wallType { TwoSided,OneSided } // Type of the wall...
    
	public float randomtimelow=10;
	public float randomtimehigh=15;
	public wallType myWallType;				// two sided or one sided...
	public bool largespikebar;				// whether the spikes are enlarged and moved out...
	public float setlaunchvelocity;			// launch velocity given to the spikes...
	private Vector2 unit;
	public bool vertical;

	void Start ()
	{
		// The two below lines of code are hack for solving a problem, i was unable to solve at the time i arrived and this code solves that problem for now
		// it makes that the transform of this container is at 0,0,0 for the initialization and when all spikes have been generated it sets it to original rotation
		oldrotation = transform.rotation;			// storing rotation at the start...
		oldposition = transform.position;			// storing position...
		transform.eulerAngles = new Vector3 (0, 0, 0); // setting rotation to 0...
		transform.position = new Vector3 (-100, 0, transform.position.z); // setting position to outside...

		// line below gets initial scales of this object which is parent of the spikes...
		scaleofparent = transform.lossyScale.x; 
		// line below gets parent position...
		parentpositon = transform.position;

		// Line below gives the limit for the loop which we will use to instantiate the spikes...
		if (scaleofparent % 2 == 0) {
				looplimit = (scaleofparent / 2) - .6f;
		} else {
				looplimit = (scaleofparent) / 2 - 1; 
		}

		for (float i=-(scaleofparent/2)+1; i<=looplimit; i=i+6) {
			// Creating first Spike...
				GameObject go=Instantiate (spike, new Vector3 (parentpositon.x + i, parentpositon.y +.87f ,transform.position.z), Quaternion.Euler (0, 0, 90))as GameObject;
				
			// checking if the wall is one sided...
				if (myWallType == wallType.OneSided) { // stepping back 3 units if one sided...
					i=i-3;
				}
			
				// checking so as if the loop is two sided and still not ended...
				if (i < looplimit - 6 && myWallType == wallType.TwoSided) {
				// Creating Second Spike...
						GameObject go2 = Instantiate (spike, new Vector3 (parentpositon.x + i + 3, parentpositon.y -.87f, transform.position.z), Quaternion.Euler (0, 0, 270))as GameObject;
						if(largespikebar == true){
							go2.transform.position=new Vector3(go2.transform.position.x,go2.transform.position.y-1,go2.transform.position.z);
							go2.transform.localScale=new Vector2(transform.localScale.y,transform.localScale.y);
						}
						// Setting it's parent...
						go2.transform.parent = transform;
				}
		
			if (largespikebar == true) {
				go.transform.position=new Vector3(go.transform.position.x,go.transform.position.y+1,go.transform.position.z);
				go.transform.localScale=new Vector2(transform.localScale.y,transform.localScale.y);
			}
			// Setting it's parent...
			go.transform.parent = transform;

		}
		transform.rotation = oldrotation; // Assigning old rotation...
		transform.position = oldposition; // Assigning old position...

		setVelocityofSpikes(); // calling for spikes to set their launch velocity...
	}

	void setVelocityofSpikes () // Launch velocity calling for spikes to set their launch velocity...
	{
		print ("Spike Launched...");
		if (setlaunchvelocity != 0){
			foreach (Transform child in this.transform) {
				child.GetComponent<SpikesScript> ().launchVelocity = setlaunchvelocity;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
