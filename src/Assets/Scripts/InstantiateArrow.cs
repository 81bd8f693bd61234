/*
 * Spawns one arrow at start, parents it to the main camera and sets its follow target to this
 * object.
 */
using UnityEngine;

public class InstantiateArrow : MonoBehaviour {

	public GameObject arrow;
	[HideInInspector] public GameObject arrow1;


	// Use this for initialization
	void Start () 
	{

		arrow1 = Instantiate (arrow, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		arrow1.transform.parent = Camera.main.transform;
		arrow1.GetComponent<arrowscript>().droptofollow = transform;



	}

	void Update() {


		}
}
