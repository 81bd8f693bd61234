using UnityEngine;

public class lightordercontrolscript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Light2DEmitter>().lightMaterial.renderQueue = 0;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<Light2DEmitter>().lightMaterial.renderQueue = 10000;
	}
}
