/*
 * On destroy, hides the parent's InstantiateArrow arrow and stops the sibling "Water" particle
 * system found in Start, also switching off its emission.
 */
using UnityEngine;

public class Droplets : MonoBehaviour {


	public ParticleSystem waterParts;
	// Use this for initialization
	void Start ()
	{
		waterParts = (ParticleSystem)transform.parent.FindChild ("Water").GetComponent<ParticleSystem> ();

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnDestroy ()
	{
		if (transform.parent.gameObject.GetComponent<InstantiateArrow> ().arrow1 != null) {
						transform.parent.GetComponent<InstantiateArrow> ().arrow1.gameObject.SetActive (false);
				}
		if (waterParts != null) {
			waterParts.Stop();
			waterParts.enableEmission = false;
		}
	}
}
