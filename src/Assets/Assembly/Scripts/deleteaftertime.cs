/*
 * Destroys its game object deletetime seconds after Start, two by default.
 */
using UnityEngine;

public class deleteaftertime : MonoBehaviour {

	public float deletetime = 2.0f;
	// Use this for initialization
	void Start () {

		Invoke("deleteself", deletetime);
	}

	void deleteself(){
		Destroy(gameObject);
	}


}
