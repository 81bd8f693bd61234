using UnityEngine;

public class EnableAfterATime : MonoBehaviour {

    public RotateAroundForever objToEnable;
    public float time;

	// Use this for initialization
	void Start () {
        Invoke("enableObj", time);
	}

    void enableObj(){
        objToEnable.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
