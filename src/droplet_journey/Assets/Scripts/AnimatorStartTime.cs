using UnityEngine;

public class AnimatorStartTime : MonoBehaviour {

    public float timetostartAnimation;
	// Use this for initialization
	void Start () {
		GetComponent<Animator> ().enabled = false;
		Invoke ("Enabletheanimator",timetostartAnimation);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Enabletheanimator(){
		GetComponent<Animator> ().enabled = true;
	}
}
