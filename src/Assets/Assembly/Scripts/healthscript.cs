/*
 * Destroys its own game object when removemeself is called.
 */
using UnityEngine;

public class healthscript : MonoBehaviour {

	public void removemeself(){
		Destroy(gameObject);
	}
}
