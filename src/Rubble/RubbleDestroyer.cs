using UnityEngine;

public class RubbleDestroyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Invoke("DestroythisObject",1f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision coll){
		if((coll.gameObject.tag == "SimpleRubble") || (coll.gameObject.tag == "DeadlyRubble")){
			Destroy(coll.gameObject);
		}

	}

	void DestroythisObject(){
		Destroy(this.gameObject);
	}
}
