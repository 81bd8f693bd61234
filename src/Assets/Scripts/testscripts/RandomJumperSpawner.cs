using UnityEngine;

public class RandomJumperSpawner : MonoBehaviour
{
	public float scaleofcube;					// scale of container...
	public GameObject ObjecttoGenerate;			// Object we would like to generate...
	private Vector3 currentposition;			// getting the current position of container...
	private Vector3 currentRotation;			// getting the current rotation of container...
	public float jumpervelocity;				// Velocity applies to object when it is about to jump.

	void Start ()
	{

		scaleofcube = transform.localScale.x;		// getting the scale of cube (both the scales are equal...)
		currentposition = transform.position;
		currentRotation = transform.eulerAngles;

		transform.position = new Vector3 (0, 0, 0);	// setting the values of Position and rotation to 0...
		transform.eulerAngles = new Vector3 (0, 0, 0);

		InstantiateObjects ();						// creating the objects...

		transform.eulerAngles = currentRotation;	// assigning the previously get rotation to it...
		transform.position = currentposition;		// assigning the previously get position to it...
	}

	void Update ()
	{
	}

	void InstantiateObjects ()	// insantiating the object of Enemy...
	{
		for (float i =-scaleofcube/2+2.5f; i<=scaleofcube/2-2.5f; i=i+5) {
								    										// Setting rotation   0                          180                      270                         90...
				GameObject go=Instantiate (ObjecttoGenerate, new Vector3 (i, scaleofcube / 2 + .5f, 0), Quaternion.Euler (0, 0, 0))as GameObject; // top 
				GameObject go2=Instantiate (ObjecttoGenerate, new Vector3 (i, -scaleofcube / 2 - .5f, 0), Quaternion.Euler (0, 0, 180))as GameObject; // bottom
				GameObject go3=Instantiate (ObjecttoGenerate, new Vector3 (scaleofcube / 2 + .5f, i, 0), Quaternion.Euler (0, 0, 270))as GameObject; // right
				GameObject go4=Instantiate (ObjecttoGenerate, new Vector3 (-scaleofcube / 2 - .5f, i, 0), Quaternion.Euler (0, 0, 90))as GameObject; // left

				go.transform.parent = this.transform;							// setting the parent...
				go2.transform.parent = this.transform;							// setting the parent...
				go3.transform.parent = this.transform;							// setting the parent...
				go4.transform.parent = this.transform;							// setting the parent...

				// Assigning the jump velocity to the enemy
				go.GetComponent<RandomJumperController>().jumpvelocity=jumpervelocity;
				go2.GetComponent<RandomJumperController>().jumpvelocity=jumpervelocity;
				go3.GetComponent<RandomJumperController>().jumpvelocity=jumpervelocity;
				go4.GetComponent<RandomJumperController>().jumpvelocity=jumpervelocity;

    		}
	}
		
}
