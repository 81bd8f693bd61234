using UnityEngine;

public class PlayerDeadSplash : MonoBehaviour {
	public Sprite[] splashimages;
	private float randomval;
	// Use this for initialization
	void Start () {
		randomval = Random.Range (0, 3);
		Debug.Log (randomval);
		GetComponent<SpriteRenderer> ().sprite = this.splashimages [Random.Range (0, 3)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
